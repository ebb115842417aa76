/*
 * Holds one typed setting that is stored as a string under the shared registry settings key, and
 * caches it in Value after the first read. Reads go through GetValueInternal, which uses
 * double-checked locking on _lockObject, so the registry is read at most once per instance. Writes
 * go through SetValueInternal, which also marks the setting initialized. After a write, later
 * reads return the written value without touching the registry. The stored string becomes a TValue
 * through TryParse.
 */
using System;
using Library.Common;
using Library.Infrastructure;
using Library.OS.Registry;
using Microsoft.Win32;


namespace Library.Logic.RegistrySettingsProvider
{
    public partial class RegistrySetting<TValue>
    {
        /// <summary>
        /// Serializes the first read against every write, so a read and a write cannot both set
        /// Value at once.
        /// </summary>
        private readonly object _lockObject = new object();
        public string RegistryKey { get; }
        public TValue DefaultValue { get; }

        public TValue Value { get; private set; }
        public bool IsInitialized { get; private set; }


        public RegistrySetting(string registryKey, TValue defaultValue)
        {
            RegistryKey = registryKey;
            DefaultValue = defaultValue;
        }


        public TValue GetValue(IRegistryProvider registryProvider)
        {
            return GetValueInternal(registryProvider);
        }

        public TValue GetValueAndWriteIfMissing(IRegistryProvider registryProvider)
        {
            return GetValueInternal(registryProvider, true);
        }

        public TValue GetValueAndWriteIfMissing(IRegistryProvider registryProvider, TValue valueOnMissing)
        {
            return GetValueInternal(registryProvider, true, true, valueOnMissing);
        }

        /// <summary>
        /// The first call fixes the cached Value using its own provider and flags. Later calls
        /// return the cache and ignore their arguments, including writeValueIfMissing.
        /// </summary>
        private TValue GetValueInternal(IRegistryProvider registryProvider, bool writeValueIfMissing = false, bool isWrittenValueDifferent = false,
            TValue valueOnMissing = default)
        {
            // This fast path runs without the lock. The check is repeated inside the lock because
            // another thread may finish initializing between this check and taking the lock.
            if (IsInitialized)
            {
                return Value;
            }

            lock (_lockObject)
            {
                if (IsInitialized)
                {
                    return Value;
                }

                TryGetResult<string> registryValue = registryProvider.TryGetValue(RegistryTokens.RegistrySettingsKey, RegistryKey);
                // A missing entry and a string that TryParse rejects both fall back to
                // DefaultValue.
                if (registryValue.IsFound && TryParse(registryValue.Value, out TValue value))
                {
                    Value = value;
                }
                else
                {
                    Value = DefaultValue;
                    if (writeValueIfMissing)
                    {
                        // The cache keeps DefaultValue even when valueOnMissing is written. For
                        // example, with default 5 and valueOnMissing 7, the call returns 5 while
                        // the registry now holds "7", which this instance will not read back. A
                        // null value is written as an empty string.
                        registryProvider.TrySetValue(RegistryTokens.RegistrySettingsKey, RegistryKey, (isWrittenValueDifferent ? valueOnMissing : Value)?.ToString() ?? string.Empty, RegistryValueKind.String);
                    }
                }

                IsInitialized = true;
            }

            return Value;
        }

        public void SetValue(IRegistryProvider registryProvider, TValue value)
        {
            SetValueInternal(registryProvider, value);
        }

        public void SetValueOrRemove(IRegistryProvider registryProvider, TValue value, bool remove)
        {
            SetValueInternal(registryProvider, value, remove);
        }

        private void SetValueInternal(IRegistryProvider registryProvider, TValue value, bool remove = false)
        {
            lock (_lockObject)
            {
                // A value equal to the one read or set before skips both the write and the
                // removal. Before any read, or when the current Value is null, the call goes ahead.
                if (IsInitialized && Value?.Equals(value) == true)
                {
                    return;
                }

                // The cache takes the new value before the registry call, whatever that call
                // returns.
                Value = value;
                IsInitialized = true;

                // With remove, the registry entry is deleted, but Value still becomes the passed
                // value, so later reads return that value rather than DefaultValue.
                if (remove)
                {
                    registryProvider.TryDeleteValueHKCU(RegistryTokens.RegistrySettingsKey, RegistryKey);
                }
                else
                {
                    registryProvider.TrySetValue(RegistryTokens.RegistrySettingsKey, RegistryKey, value?.ToString() ?? string.Empty, RegistryValueKind.String);
                }
            }
        }
    }
}
