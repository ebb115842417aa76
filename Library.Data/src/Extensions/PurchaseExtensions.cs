using Library.Api.Purchases.Responses;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    public static class PurchaseExtensions
    {
        public static Purchase ToModel(this PurchaseResponse response)
        {
            return new Purchase
            {
                ItemId = response.ItemId,
                CreatedAt = response.CreatedAt,
            };
        }
    }
}
