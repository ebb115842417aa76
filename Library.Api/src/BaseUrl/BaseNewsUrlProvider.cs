/*
 * Adds nothing to BaseUrlProviderBase; gives the news address list its own IBaseNewsUrlProvider
 * type.
 */
using Library.Api.Ping;

namespace Library.Api.BaseUrl
{
    public class BaseNewsUrlProvider : BaseUrlProviderBase, IBaseNewsUrlProvider
    {
        public BaseNewsUrlProvider(IPingApi pingApi, string[] addresses, bool getPingResultInOrder = false)
            : base(pingApi, addresses, getPingResultInOrder)
        {
        }
    }
}
