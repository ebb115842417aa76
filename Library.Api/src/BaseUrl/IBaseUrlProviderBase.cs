/*
 * Contract to get a base URL, check that one exists, or force re-resolution.
 */
using System.Threading.Tasks;

namespace Library.Api.BaseUrl
{
    public interface IBaseUrlProviderBase
    {
        Task<bool> IsBaseUrlExistedAsync();

        Task<string> GetBaseUrlAsync();

        void RefreshBaseUrl();
    }
}
