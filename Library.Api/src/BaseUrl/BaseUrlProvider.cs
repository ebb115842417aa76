/*
 * Adds nothing to BaseUrlProviderBase; serves its address list under the IBaseUrlProvider type.
 */
using Library.Api.Ping;

namespace Library.Api.BaseUrl
{
    public class BaseUrlProvider : BaseUrlProviderBase, IBaseUrlProvider
    {
        public BaseUrlProvider(IPingApi pingApi, string[] addresses, bool getPingResultInOrder = false)
            : base(pingApi, addresses, getPingResultInOrder)
        {
        }
    }
}
