/*
 * Declares two async news lookups keyed by a last index, each returning a TryResult.
 */
using System.Threading.Tasks;
using Library.Infrastructure;

namespace Library.Logic.News
{
    public interface INewsProvider
    {
        #region Public methods

        /// <summary>
        /// Only this lookup takes a utmSource, and it returns TypedNewsInfo rather than NewsInfo.
        /// </summary>
        Task<TryResult<TypedNewsInfo>> GetNewsAsync(int lastIndex, string utmSource);

        Task<TryResult<NewsInfo>> GetMaintenanceNewsAsync(int lastIndex);

        #endregion
    }
}
