/*
 * Shows an element when at least one bound value counts as true, and otherwise returns Hidden or
 * Collapsed depending on UseHidden.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class BoolAnyToVisibilityMultiConverter : MarkupMultiValueConverterBase
    {
        /// <summary>
        /// False by default, which gives Collapsed. Set it to true to keep the element's layout
        /// space with Hidden.
        /// </summary>
        [ConstructorArgument("TrueValue")] public bool UseHidden { get; set; }

        public BoolAnyToVisibilityMultiConverter()
        {
            this.UseHidden = false;
        }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With no values Any is false, so the result falls to the hidden branch. A string
            // "True" in any casing counts the same as the bool.
            return values.Any(value =>
            {
                if (value is bool flag)
                    return flag;
                return bool.TryParse(value?.ToString(), out var result) && result;
            })
                ? Visibility.Visible
                : UseHidden
                    ? Visibility.Hidden
                    : Visibility.Collapsed;
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
