/*
 * Maps the result of the mode-aware ItemButtonsHelper.CalculateButtonVisibility overload to
 * Visible or Collapsed. It passes its two flags, Mode, InverseMode and all bound values.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Library.Wpf.Helpers;

namespace Library.Wpf.Converters
{
    public class ItemButtonsWithModeVisibilityMultiConverter : MarkupMultiValueConverterBase
    {
        public ItemButtonsWithModeVisibilityMultiConverter()
        {
            // Mode stays null unless set. InverseMainValue and InverseMode start false, and
            // LastParametersCanBe starts true.
            this.InverseMainValue = false;
            this.LastParametersCanBe = true;
            this.InverseMode = false;
        }

        [ConstructorArgument("InverseMainValue")]
        public bool InverseMainValue { get; set; }

        [ConstructorArgument("LastParametersCanBe")]
        public bool LastParametersCanBe { get; set; }

        /// <summary>
        /// Passed to the helper unchanged, so any value given in XAML, such as an enum member, is
        /// accepted here.
        /// </summary>
        [ConstructorArgument("Mode")] public object Mode { get; set; }

        [ConstructorArgument("InverseMode")] public bool InverseMode { get; set; }

        protected override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A false result gives Collapsed and never Hidden, so the element gives up its layout
            // space.
            return ItemButtonsHelper.CalculateButtonVisibility(this.InverseMainValue, this.LastParametersCanBe,
                this.Mode, this.InverseMode, values)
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
