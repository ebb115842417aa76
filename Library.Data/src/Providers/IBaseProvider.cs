using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Data.Providers
{
    /// <summary>
    /// A cache loaded from the local database and updated from the server's values.
    /// </summary>
    public interface IBaseProvider<TValueDto>
    {
        Task<TryResult> InitializeCacheAsync();

        Task<TryResult> UpdateCacheAsync(IEnumerable<TValueDto> values);
    }
}
