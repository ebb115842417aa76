/*
 * Formats a bound double with the Format string, and gives an empty string for anything else.
 */
using System;
using System.Globalization;

namespace Library.Wpf.Converters
{
    public class DoubleToStringConverter : MarkupConverterBase
    {
        public string Format { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double d))
                return string.Empty;

            // A null Format acts as the general format. Formatting uses the current thread culture
            // rather than the culture argument, so 1.5 with "N2" may read 1.50 or 1,50.
            return d.ToString(this.Format);
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
