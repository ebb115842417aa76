/*
 * Picks one of several configured objects for an int, based on whether it is zero and whether it
 * exceeds Threshold.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class IntWithThresholdConverter : MarkupConverterBase
    {
        [ConstructorArgument("Threshold")] public int Threshold { get; set; }
        [ConstructorArgument("WhenEmpty")] public object WhenEmpty { get; set; }
        [ConstructorArgument("WhenNotEmpty")] public object WhenNotEmpty { get; set; }
        [ConstructorArgument("WhenExceeds")] public object WhenExceeds { get; set; }
        [ConstructorArgument("WhenNotExceeds")] public object WhenNotExceeds { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero or a value that is not an int returns WhenEmpty, falling back to WhenNotExceeds
            // when WhenEmpty is null.
            if (!(value is int result) || result == 0)
                return this.WhenEmpty ?? this.WhenNotExceeds;

            // When neither WhenExceeds nor WhenNotExceeds is set, any non-zero int gives
            // WhenNotEmpty.
            if (this.WhenExceeds == null && this.WhenNotExceeds == null)
                return this.WhenNotEmpty;

            // A missing side falls back to WhenNotEmpty, so setting only WhenExceeds still gives a
            // result for small values.
            var whenExceeds = this.WhenExceeds ?? this.WhenNotEmpty;
            var whenNotExceeds = this.WhenNotExceeds ?? this.WhenNotEmpty;

            // A value equal to Threshold counts as not exceeding. With Threshold 5, WhenExceeds
            // set and WhenNotExceeds null, 7 gives WhenExceeds, while 3 or -1 gives WhenNotEmpty.
            return result <= this.Threshold
                ? whenNotExceeds
                : whenExceeds;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
