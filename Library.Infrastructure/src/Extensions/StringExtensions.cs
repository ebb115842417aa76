using System;

namespace Library.Infrastructure.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// True when the string has something besides white space.
        /// </summary>
        public static bool IsSignificant(this string value) => !string.IsNullOrWhiteSpace(value);

        public static string EmptyIfNull(this string value) => value ?? string.Empty;

        public static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

        public static bool IsEquals(this string value, string other) => string.Equals(value, other, StringComparison.Ordinal);

        public static bool IsEqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

        public static bool IsMatchingIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);

        public static DateTime ParseAsUtcDateTime(this string value, IFormatProvider formatProvider) =>
            DateTime.SpecifyKind(DateTime.Parse(value, formatProvider), DateTimeKind.Utc);
    }
}
