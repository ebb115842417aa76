/*
 * Negates a bool in both binding directions, because ConvertBack reuses Convert.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class BoolInverseConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any input that is not a bool, null included, yields null rather than a bool.
            if (!(value is bool b))
                return null;

            return !b;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this.Convert(value, targetType, parameter, culture);
        }
    }
}
