using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Library.Wpf.Converters
{
    /// <summary>
    /// A multi-value converter that XAML can also use inline as a markup extension.
    /// </summary>
    public abstract class MarkupMultiValueConverterBase : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            Convert(values, targetType, parameter, culture);

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            ConvertBack(value, targetTypes, parameter, culture);

        protected abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        protected abstract object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }
}
