/*
 * Contract for an async removal of cached images.
 */
using System.Threading.Tasks;

namespace Library.Logic.CacheFileProvider
{
    public interface ICacheFileProvider
    {
        Task RemoveImagesInCacheAsync();
    }
}
