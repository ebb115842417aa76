/*
 * Fetches a page of news from the API and maps it to DTOs, returning every outcome as a TryResult
 * instead of throwing. It first asks the connection service and fails fast when offline. Errors
 * the API reports, and any exception during the call or the mapping, become NewsServiceException
 * failures.
 */
using Library.Api.News;
using Library.Domain.DTO;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Exceptions;
using Library.Services.Network;
using Library.Services.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.News
{
    public class NewsService : INewsService
    {
        private readonly INewsApi _newsApi;
        private readonly INetworkCheckService _networkCheckService;
        public NewsService(INewsApi newsApi, INetworkCheckService networkCheckService)
        {
            _newsApi = newsApi;
            _networkCheckService = networkCheckService;
        }

        public async Task<TryResult<IReadOnlyCollection<NewsDto>>> GetAsync(int lastIndex, NewsDestinationType destination, NewsType newsType, string utmSource, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reads the cached connection state, which may lag behind a drop until the next
            // background check.
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
                return new NewsServiceException("Network connection error.").ToFailedTryResult();
            try
            {
                var response = await _newsApi.GetNewsAsync(lastIndex, destination, newsType, utmSource, cancellationToken).ConfigureAwait(false);
                // Either an error status or non-empty error text counts as failure, even when a
                // Result is present.
                if (response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
                    return new NewsServiceException($"Retrieve news error: [{response.Status}] {response.Error}").ToFailedTryResult();
                else
                    return response.Result
                        .Select(i => i.ToDto())
                        .ToArray()
                        .ToTryResult<IReadOnlyCollection<NewsDto>>();
            }
            catch (Exception e)
            {
                // This also catches cancellation through cancellationToken, which comes back as a
                // failed result rather than an exception.
                return new NewsServiceException("Can't retrieve news from server", e).ToFailedTryResult();
            }
        }
    }
}
