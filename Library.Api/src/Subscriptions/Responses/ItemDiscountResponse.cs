/*
 * Data holder pairing a Discount value with begin and end prices.
 */
namespace Library.Api.Subscriptions.Responses
{
    public class ItemDiscountResponse
    {
        public decimal PriceBeginRange { get; set; }
        public decimal PriceEndRange { get; set; }
        public decimal Discount { get; set; }
    }
}
