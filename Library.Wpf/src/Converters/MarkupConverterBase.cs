using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    /// <summary>
    /// A converter that XAML can also use inline as a markup extension; the binding gets what the overrides return or throw.
    /// </summary>
    public abstract class MarkupConverterBase : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert(value, targetType, parameter, culture);

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack(value, targetType, parameter, culture);

        protected abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        protected abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
