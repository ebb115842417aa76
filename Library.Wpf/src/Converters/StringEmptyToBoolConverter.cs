/*
 * Returns whether the bound value's text is non-empty, or the opposite when Inverse is set.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class StringEmptyToBoolConverter : MarkupConverterBase
    {
        public StringEmptyToBoolConverter()
        {
            this.Inverse = false;
        }

        [ConstructorArgument("Inverse")] public bool Inverse { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any object is judged by its ToString, so an int 0 counts as non-empty. Null and ""
            // count as empty, while whitespace such as " " counts as non-empty.
            if (string.IsNullOrEmpty(value?.ToString()))
                return this.Inverse;
            return !this.Inverse;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
