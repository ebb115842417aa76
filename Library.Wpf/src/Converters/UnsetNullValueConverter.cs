/*
 * Replaces a null binding value with DependencyProperty.UnsetValue, so the binding falls back to
 * its FallbackValue or the property's default.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Library.Wpf.Converters
{
    public class UnsetNullValueConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value ?? DependencyProperty.UnsetValue;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Returning DoNothing means the source is never updated from the target.
            return Binding.DoNothing;
        }
    }
}
