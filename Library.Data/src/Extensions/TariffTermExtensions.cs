using Library.Api.Subscriptions.Responses;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    public static class TariffTermExtensions
    {
        public static TariffTerm ToModel(this TariffTermResponse response)
        {
            return new TariffTerm
            {
                Id = response.Id,
                Name = response.Name,
                EnglishName = response.EnglishName,
                Price = response.Price,
                Term = response.Term,
                TotalDrops = response.TotalDrops,
                DailyDrops = response.DailyDrops,
                IsDiscountAvailable = response.IsDiscountAvailable
            };
        }
    }
}
