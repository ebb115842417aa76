using System;

namespace Library.Infrastructure.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool EqualsWithoutMillisecond(this DateTime value, DateTime other) =>
            value.Ticks / TimeSpan.TicksPerSecond == other.Ticks / TimeSpan.TicksPerSecond;
    }
}
