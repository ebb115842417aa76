using System;
using System.Globalization;

namespace Library.Infrastructure.Extensions
{
    public static class EnumExtensions
    {
        public static bool IsEnumDefined<TEnum>(this int value)
            where TEnum : struct, Enum =>
            Enum.IsDefined(typeof(TEnum), value);

        public static TEnum ToEnum<TEnum>(this int value)
            where TEnum : struct, Enum =>
            (TEnum)Enum.ToObject(typeof(TEnum), value);

        /// <summary>
        /// The member of that number, or <paramref name="defaultValue"/> when the enum has none.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this int value, TEnum defaultValue)
            where TEnum : struct, Enum =>
            value.IsEnumDefined<TEnum>() ? value.ToEnum<TEnum>() : defaultValue;

        public static TEnum ToEnum<TEnum>(this int? value, TEnum defaultValue)
            where TEnum : struct, Enum =>
            value.HasValue ? value.Value.ToEnum(defaultValue) : defaultValue;

        public static string ToStringAsInt(this Enum value) =>
            Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }
}
