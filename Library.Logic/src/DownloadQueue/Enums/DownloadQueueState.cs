/*
 * Stages of a download queue entry, from waiting to finished.
 */
namespace Library.Logic.DownloadQueue.Enums
{
    public enum DownloadQueueState
    {
        Waiting,
        Downloading,
        Finished,
    }
}
