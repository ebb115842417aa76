using System.Threading.Tasks;
using Library.Domain.Models;

namespace Library.Logic.DownloadQueue
{
    public interface IDownloadTaskQueue
    {
        /// <summary>
        /// Queues the item's download; a download the user asked for counts against the download limits.
        /// </summary>
        Task AddTaskAsync(ModelItem item, bool isUserRequest);
    }
}
