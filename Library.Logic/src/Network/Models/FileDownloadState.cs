/*
 * Immutable pair of a file's total size and the bytes downloaded so far.
 */
namespace Library.Logic.Network.Models
{
    public class FileDownloadState
    {
        public long FileSize { get; }
        public long DownloadedSize { get; }

        public FileDownloadState(long fileSize, long downloadedSize)
        {
            FileSize = fileSize;
            DownloadedSize = downloadedSize;
        }
    }
}
