using Library.Api.Subscriptions.Responses;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    public static class ItemDiscountExtensions
    {
        public static ItemDiscount ToModel(this ItemDiscountResponse response)
        {
            return new ItemDiscount
            {
                PriceBeginRange = response.PriceBeginRange,
                PriceEndRange = response.PriceEndRange,
                Discount = response.Discount
            };
        }
    }
}
