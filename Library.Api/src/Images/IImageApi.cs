/*
 * Image downloads to a path: by int category id, by string item id with an ImageSize, or by int id
 * with an ImageSize. Each takes a token and yields a string dictionary in TryResult, not the
 * Response envelope.
 */
using Library.Domain.Enums;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Images
{
    public interface IImageApi
    {
        Task<TryResult<IDictionary<string, string>>> TryDownloadImageAsync(int categoryId, string path, string token, CancellationToken cancellationToken = default);

        Task<TryResult<IDictionary<string, string>>> TryDownloadImageAsync(string itemId, string path, ImageSize size, string token, CancellationToken cancellationToken = default);

        Task<TryResult<IDictionary<string, string>>> TryDownloadImageByIdAsync(int id, string path, ImageSize size, string token, CancellationToken cancellationToken = default);
    }
}
