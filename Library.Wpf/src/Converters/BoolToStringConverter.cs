/*
 * Turns a bool into one of three configurable strings, and turns a matching string back into a
 * bool.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class BoolToStringConverter : MarkupConverterBase
    {
        public BoolToStringConverter()
        {
            this.TrueValue = "True";
            this.FalseValue = "False";
            this.NullValue = "Null";
        }

        [ConstructorArgument("TrueValue")] public string TrueValue { get; set; }

        [ConstructorArgument("FalseValue")] public string FalseValue { get; set; }

        [ConstructorArgument("NullValue")] public string NullValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a bool returns NullValue, which is "Null" by default.
            if (!(value is bool b))
                return this.NullValue;

            if (!b)
                return this.FalseValue;
            else
                return this.TrueValue;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // String comparison here is exact and case-sensitive, so "true" does not match the
            // default "True" and gives null, and the NullValue text also gives null. If TrueValue
            // equals FalseValue, true wins because it is tested first.
            if (!object.Equals(value, this.TrueValue))
                if (!object.Equals(value, this.FalseValue))
                    return null;
                else
                    return false;
            return true;
        }
    }
}
