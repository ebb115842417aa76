/*
 * Rounds a bound decimal up to the next whole number, returning a decimal rather than an int.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class DecimalToCeilingIntConverter : MarkupConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 2.1 gives 3 and -2.1 gives -2. Any value that is not a decimal gives 0.
            return value is decimal d ? Math.Ceiling(d) : decimal.Zero;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
