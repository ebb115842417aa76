/*
 * Returns true for a multi-binding when at least one bound value counts as true. Bools are read
 * directly and other values are read by parsing their text.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Library.Wpf.Converters
{
    public class BoolAnyToEnabledMultiConverter : MarkupMultiValueConverterBase
    {
        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any returns false on an empty array, and the scan stops at the first true. Null or
            // unparsable values simply count as false.
            return values.Any(value =>
            {
                if (value is bool flag)
                    return flag;
                return bool.TryParse(value?.ToString(), out var result) && result;
            });
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
