/*
 * Holds the result of a purchase request: whether it was paid and a return URL.
 */
namespace Library.Api.Purchases.Responses
{
    public class BuyResponse
    {
        public bool Paid { get; set; }
        public string ReturnUrl { get; set; }
    }
}
