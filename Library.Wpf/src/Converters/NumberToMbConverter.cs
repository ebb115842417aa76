/*
 * Formats a byte count as a string in bytes, kilobytes or megabytes, with the unit as a text
 * suffix.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class NumberToMbConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only long, int and double are handled. Other numeric types, such as float or
            // decimal, give an empty string.
            switch (value)
            {
                case long l:
                    return ToMbString(l);
                case int i:
                    return ToMbString(i);
                case double d:
                    return ToMbString(d);
            }

            return string.Empty;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The thresholds are 1024 and 1048576. 512 stays in bytes, 1536 gives 1.50 in kilobytes,
        /// and 3145728 gives 3.00 in megabytes. N2 uses the current culture's separators.
        /// </summary>
        private static string ToMbString(double size)
        {
            if (size >= 1024 * 1024)
                return $"{size / 1024.0 / 1024.0:N2} МБайт";

            if (size >= 1024)
                return $"{size / 1024.0:N2} КБайт";

            return $"{size} Байт";
        }
    }
}
