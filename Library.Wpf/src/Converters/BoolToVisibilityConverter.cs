/*
 * Maps a bool to a Visibility through three settable values, and maps a Visibility back to a bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class BoolToVisibilityConverter : MarkupConverterBase
    {
        public BoolToVisibilityConverter()
        {
            this.TrueValue = Visibility.Visible;
            this.FalseValue = Visibility.Collapsed;
            this.NullValue = Visibility.Collapsed;
        }

        [ConstructorArgument("TrueValue")] public Visibility TrueValue { get; set; }

        [ConstructorArgument("FalseValue")] public Visibility FalseValue { get; set; }

        [ConstructorArgument("NullValue")] public Visibility NullValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Null and input that is not a bool use NullValue, which is Collapsed by default.
            if (!(value is bool b))
                return this.NullValue;

            return b ? this.TrueValue : this.FalseValue;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // TrueValue is compared first. With the defaults, Collapsed converts back to false,
            // and Hidden matches neither value and gives null. If TrueValue and FalseValue are
            // made equal, that value always converts back to true.
            if (!object.Equals(value, this.TrueValue))
                if (!object.Equals(value, this.FalseValue))
                    return null;
                else
                    return false;
            return true;
        }
    }
}
