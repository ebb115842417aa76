/*
 * Plain discount tier with a price range and a discount amount; it raises no change notifications.
 */
namespace Library.Domain.Models
{
    public class ItemDiscount
    {
        public decimal PriceBeginRange { get; set; }

        public decimal PriceEndRange { get; set; }

        public decimal Discount { get; set; }
    }
}
