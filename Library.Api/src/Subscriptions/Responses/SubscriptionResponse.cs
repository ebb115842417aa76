/*
 * Holds a subscription's period, tariff and usage.
 */
using System;

namespace Library.Api.Subscriptions.Responses
{
    public class SubscriptionResponse
    {
        public DateTime StartedAt { get; set; }

        public DateTime ExpiresAt { get; set; }

        public TariffResponse Tariff { get; set; }

        public int Used { get; set; }

        /// <summary>
        /// The three drop counts are nullable and may be missing, while Used is always a number.
        /// </summary>
        public int? TotalDrops { get; set; }

        public int? DailyDrops { get; set; }

        public int? TotalUsedDrops { get; set; }
    }
}
