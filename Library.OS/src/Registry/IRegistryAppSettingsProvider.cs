using Library.Infrastructure;

namespace Library.OS.Registry
{
    /// <summary>
    /// Values of the application's settings key.
    /// </summary>
    public interface IRegistryAppSettingsProvider
    {
        TryGetResult<string> TryGetValue(string valueName);
    }
}
