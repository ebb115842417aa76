using Library.Api.Subscriptions.Responses;
using Library.Domain.Models;

namespace Library.Data.Extensions
{
    public static class SubscriptionExtensions
    {
        public static Subscription ToModel(this SubscriptionResponse response, bool? hasMarathonGroups)
        {
            return new Subscription
            {
                TotalDrops = response.TotalDrops,
                DailyDrops = response.DailyDrops,
                StartedAt = response.StartedAt,
                ExpiresAt = response.ExpiresAt,
                Used = response.Used,
                Tariff = response.Tariff.ToModel(),
                HasMarathonGroups = hasMarathonGroups == true
            };
        }
    }
}
