/*
 * Reports whether the bound value is a non-empty ICollection by returning NotEmptyValue, true by
 * default, or EmptyValue, false by default.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class CollectionEmptyToBoolConverter : MarkupConverterBase
    {
        public CollectionEmptyToBoolConverter()
        {
            this.NotEmptyValue = true;
            this.EmptyValue = false;
        }

        [ConstructorArgument("TrueValue")] public bool NotEmptyValue { get; set; }

        [ConstructorArgument("FalseValue")] public bool EmptyValue { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only ICollection exposes Count here. Null, a value that is not a collection, and a
            // lazily evaluated IEnumerable that is not an ICollection all give EmptyValue, even if
            // such a sequence would yield items.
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
