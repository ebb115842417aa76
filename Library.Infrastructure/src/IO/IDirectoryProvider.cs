namespace Library.Infrastructure.IO
{
    public interface IDirectoryProvider
    {
        /// <summary>
        /// The application's folder under the local application data folder.
        /// </summary>
        string GetLocalAppDataFolder();
    }
}
