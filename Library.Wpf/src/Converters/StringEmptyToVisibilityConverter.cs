/*
 * Shows or hides an element depending on whether the bound value's text is empty. Inverse flips
 * the rule, and UseHidden chooses Hidden over Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class StringEmptyToVisibilityConverter : MarkupConverterBase
    {
        public StringEmptyToVisibilityConverter()
        {
            this.Inverse = false;
        }

        [ConstructorArgument("Inverse")] public bool Inverse { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts false and hiding means Collapsed.
        /// </summary>
        [ConstructorArgument("UseHidden")] public bool UseHidden { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without Inverse, empty text hides and other text shows. With Inverse, empty text
            // shows and other text hides. Text comes from ToString, so null is empty and
            // whitespace is not.
            return string.IsNullOrEmpty(value?.ToString())
                ? this.Inverse
                    ? Visibility.Visible
                    : this.UseHidden
                        ? Visibility.Hidden
                        : Visibility.Collapsed
                : this.Inverse
                    ? this.UseHidden
                        ? Visibility.Hidden
                        : Visibility.Collapsed
                    : Visibility.Visible;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
