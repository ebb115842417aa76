/*
 * Builds registry path strings: a settings key, and the keys that register a Hamster URL scheme
 * under the current user's Classes branch. Each protocol path extends the one before it. The root
 * names are compile-time constants, while the paths are static fields set in text order, so each
 * path must follow the field it uses.
 */
namespace Library.Common
{
    // According to https://docs.microsoft.com/en-us/dotnet/api/microsoft.win32.registrykey
    // To open a base key, use the OpenBaseKey method.
    // The names and abbreviations for the seven base keys are:
    // HKEY_CURRENT_USER (HKCU)
    // HKEY_LOCAL_MACHINE(HKLM)
    // HKEY_CLASSES_ROOT (HKCR)
    // HKEY_USERS (HKU)
    // HKEY_PERFORMANCE_DATA
    // HKEY_CURRENT_CONFIG (HKCC)
    // HKEY_DYN_DATA

    public static class RegistryRootTokens
    {
        public const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";
        public const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        public const string HKEY_CLASSES_ROOT = "HKEY_CLASSES_ROOT";
        public const string HKEY_USERS = "HKEY_USERS";
        public const string HKEY_PERFORMANCE_DATA = "HKEY_PERFORMANCE_DATA";
        public const string HKEY_CURRENT_CONFIG = "HKEY_CURRENT_CONFIG";
        public const string HKEY_DYN_DATA = "HKEY_DYN_DATA";
    }

    public class RegistryTokens
    {
        public static readonly string SettingsSubKey = "telroRo";

        /// <summary>
        /// The full path includes the root name, giving HKEY_CURRENT_USER\Software\telroRo.
        /// Registry key names are case-insensitive, so "Software" here and "SOFTWARE" elsewhere
        /// refer to the same key.
        /// </summary>
        public static readonly string RegistrySettingsKey = $"{RegistryRootTokens.HKEY_CURRENT_USER}\\Software\\{SettingsSubKey}";


        public static readonly string RegistryUrlProtocolKey = $@"{RegistryRootTokens.HKEY_CURRENT_USER}\SOFTWARE\Classes\Hamster";
        public static readonly string RegistryUrlProtocolValue = "URL:Hamster Protocol";
        public static readonly string RegistryUrlProtocolSubKeyName = "URL Protocol";


        public static readonly string RegistryUrlProtocolDefaultIconKey = $@"{RegistryUrlProtocolKey}\DefaultIcon";
        /// <summary>
        /// In a verbatim interpolated string, doubled quotes and doubled braces collapse to single
        /// ones. The result is a quoted "{0}", a format string that a caller fills with a path.
        /// </summary>
        public static readonly string RegistryUrlProtocolDefaultIconValue = $@"""{{0}}""";


        public static readonly string RegistryUrlProtocolShellKey = $@"{RegistryUrlProtocolKey}\shell";

        public static readonly string RegistryUrlProtocolShellOpenKey = $@"{RegistryUrlProtocolShellKey}\open";
        public static readonly string RegistryUrlProtocolShellOpenCommandKey = $@"{RegistryUrlProtocolShellOpenKey}\command";
        /// <summary>
        /// Yields "{0}" "%1". The {0} is left for a later format call, %1 is the shell's
        /// placeholder for the link being opened, and both are quoted so that spaces survive.
        /// </summary>
        public static readonly string RegistryUrlProtocolShellOpenCommandValue = $@"""{{0}}"" ""%1""";
    }
}
