using Library.Common;
using Library.Infrastructure;

namespace Library.OS.Registry
{
    public class RegistryAppSettingsProvider : IRegistryAppSettingsProvider
    {
        private readonly IRegistryProvider _registryProvider;

        public RegistryAppSettingsProvider(IRegistryProvider registryProvider)
        {
            _registryProvider = registryProvider;
        }

        public TryGetResult<string> TryGetValue(string valueName) =>
            _registryProvider.TryGetValue(RegistryTokens.RegistrySettingsKey, valueName);
    }
}
