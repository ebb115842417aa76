/*
 * Capitalizes the first character of a bound string and leaves the rest as it is.
 */
using System;
using System.Globalization;
using Library.Infrastructure.Extensions;

namespace Library.Wpf.Converters
{
    public class StringFirstToUpperConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not strings, and strings the IsNullOrWhiteSpace extension flags,
            // give an empty string.
            if (!(value is string s) || s.IsNullOrWhiteSpace())
                return string.Empty;

            // ToUpper uses the current culture. "hello" gives "Hello", and " hi" keeps its leading
            // space unchanged.
            return s.Substring(0, 1).ToUpper() + s.Substring(1);
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
