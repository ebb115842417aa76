using System;
using System.Threading.Tasks;
using Library.Data.CacheFolderProvider;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.RegistrySettingsProvider;

namespace Library.Logic.CacheFileProvider
{
    /// <summary>
    /// The library folder of the settings; a failure while none is set.
    /// </summary>
    public class CacheFolderProvider : ICacheFolderProvider
    {
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        public CacheFolderProvider(IRegistrySettingsProvider registrySettingsProvider)
        {
            _registrySettingsProvider = registrySettingsProvider;
        }

        public Task<TryResult<string>> GetFolderAsync()
        {
            var libraryPath = _registrySettingsProvider.LibraryPath;
            return Task.FromResult(libraryPath.IsSignificant()
                ? libraryPath.ToTryResult()
                : new InvalidOperationException("The library folder is not set").ToFailedTryResult<string>());
        }
    }
}
