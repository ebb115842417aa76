using System.IO;

namespace Library.Infrastructure.IO
{
    public class FileProvider : IFileProvider
    {
        public void RemoveFile(string path) => File.Delete(path);
    }
}
