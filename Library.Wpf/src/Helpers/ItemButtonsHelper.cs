using System.Linq;

namespace Library.Wpf.Helpers
{
    /// <summary>
    /// Whether an item's button is shown or enabled: the first value is the main condition, every later value
    /// must be <c>lastParametersCanBe</c>. A value that is not a bool counts as false.
    /// </summary>
    public static class ItemButtonsHelper
    {
        public static bool CalculateButtonVisibility(bool inverseMainValue, bool lastParametersCanBe, object[] values) =>
            values.Length > 0
            && IsTrue(values[0]) != inverseMainValue
            && values.Skip(1).All(value => IsTrue(value) == lastParametersCanBe);

        /// <summary>
        /// The same, with the second value the current mode, which must equal <paramref name="mode"/> (or must not, with <paramref name="inverseMode"/>).
        /// </summary>
        public static bool CalculateButtonVisibility(bool inverseMainValue, bool lastParametersCanBe, object mode, bool inverseMode, object[] values) =>
            values.Length > 1
            && Equals(values[1], mode) != inverseMode
            && CalculateButtonVisibility(inverseMainValue, lastParametersCanBe, values.Take(1).Concat(values.Skip(2)).ToArray());

        private static bool IsTrue(object value) => value is bool flag && flag;
    }
}
