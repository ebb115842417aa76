using System;
using System.Linq;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Microsoft.Win32;

namespace Library.OS.Registry
{
    /// <summary>
    /// Values of keys of the current user's hive, the one that the settings and the link protocol use.
    /// </summary>
    public class RegistryProvider : IRegistryProvider
    {
        public TryGetResult<string> TryGetValue(string keyPath, string valueName)
        {
            try
            {
                var value = Microsoft.Win32.Registry.GetValue(keyPath, valueName, null);
                return new TryGetResult<string>(value != null, value?.ToString());
            }
            catch
            {
                return default;
            }
        }

        public TryResult TrySetValue(string keyPath, string valueName, string value, RegistryValueKind valueKind)
        {
            try
            {
                // Flushed at once, so that another process reads it, as it does on Windows.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(SubKeyPath(keyPath)))
                {
                    key.SetValue(valueName, value, valueKind);
                    key.Flush();
                }

                return TryResult.Success;
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }

        /// <summary>
        /// Deletes the value of a key of the current user's hive; a missing value is no failure.
        /// </summary>
        public TryResult TryDeleteValueHKCU(string keyPath, string valueName)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyPath(keyPath), true))
                {
                    key?.DeleteValue(valueName, false);
                }

                return TryResult.Success;
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }

        public TryResult<RegistryRecord[]> TryGetValues(string keyPath)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SubKeyPath(keyPath)))
                {
                    return key == null
                        ? new RegistryRecord[0]
                        : key.GetValueNames().Select(name => new RegistryRecord(name, key.GetValue(name))).ToArray();
                }
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }

        /// <summary>
        /// The path below the current user's hive.
        /// </summary>
        private static string SubKeyPath(string keyPath)
        {
            var separator = keyPath.IndexOf('\\');
            var hive = separator < 0 ? keyPath : keyPath.Substring(0, separator);
            if (hive != Microsoft.Win32.Registry.CurrentUser.Name && hive != "HKCU")
                throw new ArgumentException($"Not a key of {Microsoft.Win32.Registry.CurrentUser.Name}: {keyPath}", nameof(keyPath));

            return separator < 0 ? string.Empty : keyPath.Substring(separator + 1);
        }
    }
}
