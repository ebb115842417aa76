/*
 * Picks one of three configurable brushes for true, false, or anything that is not a bool, and
 * maps one of those brushes back to a bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace Library.Wpf.Converters
{
    public class BoolToSolidColorBrushConverter : MarkupConverterBase
    {
        public BoolToSolidColorBrushConverter()
        {
            this.TrueValue = new SolidColorBrush(Color.FromRgb(128, 128, 128));
            this.FalseValue = new SolidColorBrush(Color.FromRgb(0, 128, 128));
            this.NullValue = new SolidColorBrush(Color.FromRgb(128, 128, 0));
        }

        [ConstructorArgument("TrueValue")] public SolidColorBrush TrueValue { get; set; }

        [ConstructorArgument("FalseValue")] public SolidColorBrush FalseValue { get; set; }

        [ConstructorArgument("NullValue")] public SolidColorBrush NullValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Null and any value that is not a bool both take NullValue.
            if (!(value is bool b))
                return this.NullValue;

            if (!b)
                return this.FalseValue;

            return this.TrueValue;
        }

        /// <summary>
        /// Matching uses object.Equals, which for brushes compares references. Only the very
        /// instance held in TrueValue or FalseValue converts back, and a new brush of the same
        /// color gives null. TrueValue is checked first, so it wins if both properties hold the
        /// same brush.
        /// </summary>
        protected override object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (!object.Equals(value, this.TrueValue))
                if (!object.Equals(value, this.FalseValue))
                    return null;
                else
                    return false;
            return true;
        }
    }
}
