/*
 * Asks the news service for a page of news items filtered by destination, news type and source
 * tag, and returns them as read-only NewsResponse items inside a Response wrapper.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.News.Responses;
using Library.Domain.DTO;
using RestSharp;

namespace Library.Api.News
{
    public class NewsApi : ApiBase, INewsApi
    {
        /// <summary>
        /// Takes IBaseNewsUrlProvider rather than the IBaseUrlProvider used by ModelsApi and
        /// PurchasesApi.
        /// </summary>
        public NewsApi(IBaseNewsUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler) : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<Response<IReadOnlyCollection<NewsResponse>>> GetNewsAsync(int lastIndex, NewsDestinationType destination, NewsType newsType, string utmSource, CancellationToken cancellationToken = default)
        {
            const string resource = "api/v1/news";
            const Method method = Method.Get;

            return SendRequestAsync<Response<IReadOnlyCollection<NewsResponse>>>(resource, method, null,
                request =>
                {
                    // The query parameters are added inside a callback that SendRequestAsync
                    // receives, not before the call. The enum filters are cast to int, so they go
                    // out as numbers.
                    request
                        .AddQueryParameterIfNotNull("lastIndex", lastIndex)
                        .AddQueryParameterIfNotNull("destination", (int)destination)
                        .AddQueryParameterIfNotNull("type", (int)newsType)
                        .AddQueryParameterIfNotNull("utmSource", utmSource);
                }, cancellationToken);
        }
    }
}
