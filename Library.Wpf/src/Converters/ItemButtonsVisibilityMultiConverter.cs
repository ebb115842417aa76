/*
 * Turns the bool from ItemButtonsHelper.CalculateButtonVisibility into Visible or Collapsed. The
 * helper is given two settings and all bound values.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Library.Wpf.Helpers;

namespace Library.Wpf.Converters
{
    public class ItemButtonsVisibilityMultiConverter : MarkupMultiValueConverterBase
    {
        public ItemButtonsVisibilityMultiConverter()
        {
            // InverseMainValue starts false and LastParametersCanBe starts true. Both are read at
            // each conversion.
            this.InverseMainValue = false;
            this.LastParametersCanBe = true;
        }

        [ConstructorArgument("InverseMainValue")]
        public bool InverseMainValue { get; set; }

        [ConstructorArgument("LastParametersCanBe")]
        public bool LastParametersCanBe { get; set; }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A false result always gives Collapsed. This converter has no Hidden option, so a
            // hidden element releases its layout space.
            return ItemButtonsHelper.CalculateButtonVisibility(this.InverseMainValue, this.LastParametersCanBe,
                values)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
