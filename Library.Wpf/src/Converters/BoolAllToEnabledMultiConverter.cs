/*
 * Returns true for a multi-binding only when every bound value counts as true. A bool is taken as
 * it is, and any other value is parsed from its ToString text.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Library.Wpf.Converters
{
    public class BoolAllToEnabledMultiConverter : MarkupMultiValueConverterBase
    {
        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // All returns true on an empty array. The scan stops at the first false. Null and
            // unparsable text such as DependencyProperty.UnsetValue count as false, and "true" in
            // any letter case counts as true.
            return values.All(value =>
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
