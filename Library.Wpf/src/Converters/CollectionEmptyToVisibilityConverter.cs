/*
 * Returns NotEmptyValue, Visible by default, when the bound value is an ICollection with at least
 * one item. Otherwise it returns EmptyValue, Collapsed by default.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class CollectionEmptyToVisibilityConverter : MarkupConverterBase
    {
        public CollectionEmptyToVisibilityConverter()
        {
            this.NotEmptyValue = Visibility.Visible;
            this.EmptyValue = Visibility.Collapsed;
        }

        [ConstructorArgument("TrueValue")] public Visibility NotEmptyValue { get; set; }

        [ConstructorArgument("FalseValue")] public Visibility EmptyValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not an ICollection, such as a plain IEnumerable, take
            // EmptyValue. An empty collection gives Collapsed with the defaults.
            if (value is ICollection collection && collection.Count > 0)
                return this.NotEmptyValue;

            return this.EmptyValue;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
