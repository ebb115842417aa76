using System;
using System.IO;

namespace Library.Infrastructure.IO
{
    public class DirectoryProvider : IDirectoryProvider
    {
        private readonly string _appDataFolderName;

        public DirectoryProvider(string appDataFolderName)
        {
            _appDataFolderName = appDataFolderName;
        }

        public string GetLocalAppDataFolder() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _appDataFolderName);
    }
}
