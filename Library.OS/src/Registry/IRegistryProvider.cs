using Library.Infrastructure;
using Microsoft.Win32;

namespace Library.OS.Registry
{
    /// <summary>
    /// Values of registry keys named by their full path, hive included (HKEY_CURRENT_USER\Software\...).
    /// </summary>
    public interface IRegistryProvider
    {
        TryGetResult<string> TryGetValue(string keyPath, string valueName);

        /// <summary>
        /// Writes the value, making the key when it is missing.
        /// </summary>
        TryResult TrySetValue(string keyPath, string valueName, string value, RegistryValueKind valueKind);

        TryResult TryDeleteValueHKCU(string keyPath, string valueName);

        TryResult<RegistryRecord[]> TryGetValues(string keyPath);
    }
}
