/*
 * Lists the states of a library item, numbered from one; zero, the default value, matches no named
 * member.
 */
namespace Library.Domain.Models
{
    /// <summary>
    /// Статусы состояния элемента библиотеки.
    /// </summary>
    public enum ItemState
    {
        NotCached = 1,
        Queued = 2,
        Downloading = 3,
        Cached = 4,
        DownloadingError = 5,
        Extraction = 6,
        ExtractionError = 7,
        Uploading = 8,
        UploadingError = 9,
        Completed = 10,
    }
}
