/*
 * Reports the running program's identity, meaning its version, install location and name, taken
 * from the entry assembly. EntryAssemblyProvider looks up the entry assembly once and caches it.
 * ApplicationInfoProvider reads version and location through it. The version is converted into a
 * VersionInfo only on the first request.
 */
using Library.Common;
using Library.Logic.Updater.Models;
using System;
using System.Reflection;

namespace Library.Logic.ApplicationInfo
{
    public class EntryAssemblyProvider : IEntryAssemblyProvider
    {
        /// <summary>
        /// Shared by all instances, while the cached assembly itself is held per instance.
        /// </summary>
        private static readonly object AssemblyLock = new object();

        private System.Runtime.InteropServices._Assembly _assembly;

        public System.Runtime.InteropServices._Assembly Get()
        {
            // Fast path: once the assembly is cached, no lock is taken. The null check is repeated
            // inside the lock, so that only one caller does the lookup when several race on the
            // first call.
            if (_assembly != null)
            {
                return _assembly;
            }

            lock (AssemblyLock)
            {
                if (_assembly == null)
                {
                    // GetEntryAssembly can return null, for example when called from unmanaged
                    // code; the cache then stays empty and later calls look the assembly up again.
                    _assembly = Assembly.GetEntryAssembly();
                }
            }

            return _assembly;
        }
    }

    public class ApplicationInfoProvider : IApplicationInfoProvider
    {
        private readonly IEntryAssemblyProvider _entryAssemblyProvider;
        private VersionInfo _version;

        public ApplicationInfoProvider(IEntryAssemblyProvider entryAssemblyProvider)
        {
            _entryAssemblyProvider = entryAssemblyProvider;
        }

        public VersionInfo GetVersionInfo()
        {
            if (_version == null)
            {
                Version version = _entryAssemblyProvider.Get().GetName().Version;
                _version = new VersionInfo(version.Major, version.Minor, version.Build, version.Revision);
            }

            return _version;
        }

        public string GetLocation()
        {
            return _entryAssemblyProvider.Get().Location;
        }

        public string GetName()
        {
            return ConfigurationTokens.ApplicationName;
        }

        public string GetVersion()
        {
            return GetVersionInfo().ToString();
        }
    }
}
