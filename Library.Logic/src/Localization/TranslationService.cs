using System.Globalization;
using System.Resources;
using Library.Logic.RegistrySettingsProvider;

namespace Library.Logic.Localization
{
    /// <summary>
    /// Texts of the Translations resources, in English and Russian; the culture is the locale of the settings.
    /// </summary>
    public class TranslationService : ITranslationService
    {
        private static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en");
        private static readonly ResourceManager Translations = new ResourceManager("Library.Logic.Localization.Translations", typeof(TranslationService).Assembly);

        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        public TranslationService(IRegistrySettingsProvider registrySettingsProvider)
        {
            _registrySettingsProvider = registrySettingsProvider;
        }

        public bool ContainsCulture(CultureInfo culture) =>
            culture.TwoLetterISOLanguageName == "en" || culture.TwoLetterISOLanguageName == "ru";

        public void SetCulture(CultureInfo culture)
        {
            if (ContainsCulture(culture))
            {
                _registrySettingsProvider.Locale = culture;
            }
        }

        public CultureInfo GetCulture()
        {
            var locale = _registrySettingsProvider.Locale;
            return ContainsCulture(locale) ? CultureInfo.GetCultureInfo(locale.TwoLetterISOLanguageName) : DefaultCulture;
        }

        public string Translate(string resourceKey) => Translate(resourceKey, GetCulture());

        /// <summary>
        /// The text of the key, or the key itself when there is none.
        /// </summary>
        public string Translate(string resourceKey, CultureInfo cultureInfo) =>
            Translations.GetString(resourceKey, cultureInfo) ?? resourceKey;

        public bool TryTranslate(string resourceKey, out string result)
        {
            result = Translations.GetString(resourceKey, GetCulture());
            return result != null;
        }

        public string GetLanguage() => GetCulture().TwoLetterISOLanguageName;
    }
}
