/*
 * Passes two settings and every bound value to ItemButtonsHelper.CalculateButtonVisibility and
 * returns the bool it produces.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Library.Wpf.Helpers;

namespace Library.Wpf.Converters
{
    public class ItemButtonsEnabledMultiConverter : MarkupMultiValueConverterBase
    {
        public ItemButtonsEnabledMultiConverter()
        {
            // Defaults are InverseMainValue false and LastParametersCanBe true. XAML can override
            // both, and their current values are read on every conversion.
            this.InverseMainValue = false;
            this.LastParametersCanBe = true;
        }

        [ConstructorArgument("InverseMainValue")]
        public bool InverseMainValue { get; set; }

        [ConstructorArgument("LastParametersCanBe")]
        public bool LastParametersCanBe { get; set; }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound values are forwarded unchanged and in their binding order, so the order of
            // the bindings decides what the helper receives.
            return ItemButtonsHelper.CalculateButtonVisibility(this.InverseMainValue, this.LastParametersCanBe,
                values);
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
