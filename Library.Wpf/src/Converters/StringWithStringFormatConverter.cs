/*
 * Formats a multi-binding whose first value is the format string and whose remaining values are
 * its arguments.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Library.Wpf.Converters
{
    public class StringWithStringFormatConverter : MarkupMultiValueConverterBase
    {
        protected override object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // With fewer than two values, or a first value that is not a string, the result is
            // empty. ["{0} of {1}", 3, 10] gives "3 of 10", and a placeholder beyond the argument
            // count throws FormatException.
            if (value.Length >= 2 && value[0] is string format)
                return string.Format(format, value.Skip(1).ToArray());
            return string.Empty;
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
