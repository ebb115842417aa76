/*
 * Tells whether the collection bound first contains the value bound second. The boolean result is
 * flipped when Inverse is set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class CollectionContainsToBoolConverter : MarkupMultiValueConverterBase
    {
        public CollectionContainsToBoolConverter()
        {
            this.Inverse = false;
        }

        [ConstructorArgument("Inverse")] public bool Inverse { get; set; }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values throws, and values past the second are ignored.
            if (values.Length < 2)
                throw new InvalidOperationException("You must pass collection and value");

            // A null first value also throws here. A string passes as IEnumerable, so its
            // characters are searched.
            if (!(values[0] is IEnumerable enumerable))
                throw new InvalidOperationException("First value must be a collection");

            // Contains uses each element's default equality, so a boxed int 5 matches an element 5
            // of the same type but not a long 5.
            if (enumerable.Cast<object>().Contains(values[1]))
                return !this.Inverse;

            return this.Inverse;
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
