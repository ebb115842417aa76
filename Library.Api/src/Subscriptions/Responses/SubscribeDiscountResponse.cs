/*
 * Data holder for a Discount amount plus two description strings, one suffixed En.
 */
namespace Library.Api.Subscriptions.Responses
{
    public class SubscribeDiscountResponse
    {
        public decimal Discount { get; set; }
        public string DiscountDescription { get; set; }
        public string DiscountDescriptionEn { get; set; }
    }
}
