using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.BaseUrl;
using Library.Common;
using Library.Domain.Enums;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Network;

namespace Library.Api.Images
{
    /// <summary>
    /// Downloads images of api/v1/images into a file; the result holds the response headers, Content-Type
    /// among them, and a missing image fails with the WebException of its 404.
    /// </summary>
    public class ImageApi : IImageApi
    {
        private readonly IBaseUrlProvider _baseUrlProvider;
        private readonly ISimpleFileDownloader _simpleFileDownloader;

        public ImageApi(IBaseUrlProvider baseUrlProvider, ISimpleFileDownloader simpleFileDownloader)
        {
            _baseUrlProvider = baseUrlProvider;
            _simpleFileDownloader = simpleFileDownloader;
        }

        public Task<TryResult<IDictionary<string, string>>> TryDownloadImageAsync(int categoryId, string path, string token, CancellationToken cancellationToken = default) =>
            DownloadAsync($"api/v1/images/categories/{categoryId}", path, token, cancellationToken);

        public Task<TryResult<IDictionary<string, string>>> TryDownloadImageAsync(string itemId, string path, ImageSize size, string token, CancellationToken cancellationToken = default) =>
            DownloadAsync($"api/v1/images/items/{itemId}?size={size.ToStringAsInt()}", path, token, cancellationToken);

        public Task<TryResult<IDictionary<string, string>>> TryDownloadImageByIdAsync(int id, string path, ImageSize size, string token, CancellationToken cancellationToken = default) =>
            DownloadAsync($"api/v1/images/{id}?size={size.ToStringAsInt()}", path, token, cancellationToken);

        private async Task<TryResult<IDictionary<string, string>>> DownloadAsync(string resource, string path, string token, CancellationToken cancellationToken)
        {
            try
            {
                var baseUrl = await _baseUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);
                var headers = new Dictionary<string, string> { ["X-API-KEY"] = ConfigurationTokens.ApiKey };
                if (!token.IsNullOrWhiteSpace()) headers["Authorization"] = $"Bearer {token}";

                return await _simpleFileDownloader.TryDownloadFileAsync(new Uri(new Uri(baseUrl), resource).ToString(), path,
                    headers: headers, cancellationToken: cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
