/*
 * Returns whether the bound value is a decimal above zero, flipped when Inverse is set.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class DecimalPositiveToBoolConverter : MarkupConverterBase
    {
        public bool Inverse { get; set; } = false;

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The XOR applies Inverse. With Inverse true, 0m or a value that is not a decimal,
            // such as a double 5.0, gives true, and 3m gives false.
            return (value is decimal d && d > decimal.Zero) ^ this.Inverse;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
