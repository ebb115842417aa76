using System.Globalization;

namespace Library.Logic.RegistrySettingsProvider
{
    public partial class RegistrySetting<TValue>
    {
        /// <summary>
        /// Reads a stored string as a string, bool, int or int? setting; an empty string is a null int?,
        /// as SetValue(null) writes it.
        /// </summary>
        private static bool TryParse(string text, out TValue value)
        {
            object parsed;
            if (typeof(TValue) == typeof(string))
            {
                parsed = text;
            }
            else if (typeof(TValue) == typeof(bool) && bool.TryParse(text, out var flag))
            {
                parsed = flag;
            }
            else if ((typeof(TValue) == typeof(int) || typeof(TValue) == typeof(int?))
                     && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                parsed = number;
            }
            else if (typeof(TValue) == typeof(int?) && string.IsNullOrEmpty(text))
            {
                parsed = null;
            }
            else
            {
                value = default;
                return false;
            }

            value = (TValue)parsed;
            return true;
        }
    }
}
