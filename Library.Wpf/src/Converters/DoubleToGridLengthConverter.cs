/*
 * Converts a double to a pixel GridLength, and a GridLength back to its numeric value.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class DoubleToGridLengthConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Input that is not a double returns Binding.DoNothing, which leaves the target
            // property unchanged.
            if (!(value is double d))
                return Binding.DoNothing;

            return new GridLength(d);
        }

        protected override object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (!(value is GridLength gridLength))
                return Binding.DoNothing;

            // Only Value is returned and the unit is dropped, so a star length of 2* converts back
            // to 2.
            return gridLength.Value;
        }
    }
}
