/*
 * Reports whether a bound enum value equals the converter parameter, or appears in it when the
 * parameter is a collection. In reverse, it writes the parameter back when a true comes in.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    public class EnumToBoolConverter : MarkupConverterBase
    {
        public EnumToBoolConverter()
        {
            this.Inverse = false;
        }

        [ConstructorArgument("Inverse")] public bool Inverse { get; set; }

        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is required in both directions.
            if (parameter == null)
                throw new InvalidOperationException("You must pass enum value as parameter");

            if (value != null)
            {
                // Equals compares type as well as value, so the parameter must be the enum value
                // itself, not its name as text.
                if (value.Equals(parameter))
                    return !this.Inverse;

                if (parameter is ICollection collection)
                    if (collection.Cast<object>().Contains(value))
                        return !this.Inverse;
            }

            return this.Inverse;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (parameter == null)
                throw new InvalidOperationException("You must pass enum value as parameter");

            // Inverse cannot be mapped back, so a two-way binding with it set fails here.
            if (this.Inverse)
                throw new InvalidOperationException("Can't use TwoWay mode with Inverse");

            // Only true writes back. False or null leaves the source unchanged through
            // Binding.DoNothing.
            if (value == null || !value.Equals(true))
                return Binding.DoNothing;

            if (!(parameter is ICollection collection))
                return parameter;

            // For a collection parameter, the first element is written, or null when the
            // collection is empty.
            return collection.Cast<object>().FirstOrDefault();
        }
    }
}
