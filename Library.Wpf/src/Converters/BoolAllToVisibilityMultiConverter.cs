/*
 * Shows an element only when every bound value counts as true, and otherwise returns Hidden or
 * Collapsed as UseHidden selects.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class BoolAllToVisibilityMultiConverter : MarkupMultiValueConverterBase
    {
        /// <summary>
        /// When true, a failed check yields Hidden, which keeps the element's layout space. When
        /// false, the default, it yields Collapsed.
        /// </summary>
        [ConstructorArgument("TrueValue")] public bool UseHidden { get; set; }

        public BoolAllToVisibilityMultiConverter()
        {
            this.UseHidden = false;
        }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty values array passes All and gives Visible. A null or unparsable value fails
            // and stops the scan, while the text "True" in any casing counts the same as the bool.
            return values.All(value =>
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
