/*
 * Maps a bool to a window ResizeMode through three settable values, and maps such a mode back to a
 * bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class BoolToResizeModeConverter : MarkupConverterBase
    {
        public BoolToResizeModeConverter()
        {
            this.TrueValue = ResizeMode.CanResize;
            this.FalseValue = ResizeMode.NoResize;
            this.NullValue = ResizeMode.NoResize;
        }

        [ConstructorArgument("TrueValue")] public ResizeMode TrueValue { get; set; }

        [ConstructorArgument("FalseValue")] public ResizeMode FalseValue { get; set; }

        [ConstructorArgument("NullValue")] public ResizeMode NullValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives NullValue, while a non-null value that is not a bool gives null.
            if (value == null)
                return this.NullValue;

            if (!(value is bool))
                return null;

            return (bool)value ? this.TrueValue : this.FalseValue;
        }

        /// <summary>
        /// TrueValue is tested first, so if TrueValue and FalseValue are set to the same mode, that
        /// mode converts back to true. Any other mode gives null. With the defaults, CanResize
        /// gives true and NoResize gives false.
        /// </summary>
        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (object.Equals(value, TrueValue))
                return true;

            if (object.Equals(value, FalseValue))
                return false;

            return null;
        }
    }
}
