/*
 * Describes a subscription running from StartedAt to ExpiresAt under a Tariff, with a Used count
 * and optional TotalDrops and DailyDrops numbers.
 */
using System;
using System.Runtime.CompilerServices;

namespace Library.Domain.Models
{
    public class Subscription
    {
        public DateTime StartedAt { get; set; }
        public DateTime ExpiresAt { get; set; }
        public Tariff Tariff { get; set; }
        public int Used { get; set; }
        public int? TotalDrops { get; set; }
        public int? DailyDrops { get; set; }
        public bool HasMarathonGroups { get; set; }
    }
}
