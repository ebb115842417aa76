/*
 * Rounds a bound decimal to Decimals places, two by default.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class DecimalToRoundConverter : MarkupConverterBase
    {
        public int Decimals { get; set; } = 2;

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round on a decimal rounds midpoints to even, so 2.345 gives 2.34 and 2.355
            // gives 2.36. Decimals outside 0 to 28 throws, and values that are not decimals give
            // 0.
            return value is decimal d ? Math.Round(d, this.Decimals) : decimal.Zero;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
