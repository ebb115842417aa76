/*
 * Returns the bool from the ItemButtonsHelper.CalculateButtonVisibility overload that also takes a
 * mode and its inversion flag, alongside the bound values.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Library.Wpf.Helpers;

namespace Library.Wpf.Converters
{
    public class ItemButtonsWithModeEnabledMultiConverter : MarkupMultiValueConverterBase
    {
        /// <summary>
        /// Mode is not set here and stays null unless XAML supplies it. The other three settings
        /// get explicit defaults.
        /// </summary>
        public ItemButtonsWithModeEnabledMultiConverter()
        {
            this.InverseMainValue = false;
            this.LastParametersCanBe = true;
            this.InverseMode = false;
        }

        [ConstructorArgument("InverseMainValue")]
        public bool InverseMainValue { get; set; }

        [ConstructorArgument("LastParametersCanBe")]
        public bool LastParametersCanBe { get; set; }

        /// <summary>
        /// Typed as object so that any value, such as an enum member, can be passed through to the
        /// helper as it is.
        /// </summary>
        [ConstructorArgument("Mode")] public object Mode { get; set; }

        [ConstructorArgument("InverseMode")] public bool InverseMode { get; set; }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Settings are read at call time and passed along with the values array unchanged.
            return ItemButtonsHelper.CalculateButtonVisibility(this.InverseMainValue, this.LastParametersCanBe,
                this.Mode, this.InverseMode, values);
        }

        protected override object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
