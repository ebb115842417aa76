namespace Library.Infrastructure.IO
{
    public interface IFileProvider
    {
        void RemoveFile(string path);
    }
}
