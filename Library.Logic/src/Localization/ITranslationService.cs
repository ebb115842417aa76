using Library.Analytics.Providers;
using System.Globalization;

namespace Library.Logic.Localization
{
    /// <summary>
    /// Contract for a culture-aware translator that also acts as a language provider.
    /// </summary>
    public interface ITranslationService : ILanguageProvider
    {
        bool ContainsCulture(CultureInfo culture);

        void SetCulture(CultureInfo culture);

        CultureInfo GetCulture();

        string Translate(string resourceKey);

        /// <summary>
        /// Translates into the culture passed in, instead of the current one.
        /// </summary>
        string Translate(string resourceKey, CultureInfo cultureInfo);

        /// <summary>
        /// Gives a bool result instead of a translated string, so a missing key can be checked for.
        /// </summary>
        bool TryTranslate(string resourceKey, out string result);
    }
}
