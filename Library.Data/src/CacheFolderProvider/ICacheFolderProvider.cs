using Library.Infrastructure;
using System.Threading.Tasks;

namespace Library.Data.CacheFolderProvider
{
    public interface ICacheFolderProvider
    {
        /// <summary>
        /// The library folder; the cache of each item and category lies in its Cache folder.
        /// </summary>
        Task<TryResult<string>> GetFolderAsync();
    }
}
