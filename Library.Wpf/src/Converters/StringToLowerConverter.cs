/*
 * Lowercases a bound string. Values that are not strings, and strings the IsNullOrWhiteSpace
 * extension flags, give an empty string.
 */
using System;
using System.Globalization;
using Library.Infrastructure.Extensions;

namespace Library.Wpf.Converters
{
    public class StringToLowerConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string s) || s.IsNullOrWhiteSpace())
                return string.Empty;

            // ToLower follows the current thread culture, so results for some letters, such as I,
            // can differ between cultures.
            return s.ToLower();
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
