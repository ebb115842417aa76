/*
 * Downloads from a link to a path, optionally reporting int progress, and returns a string
 * dictionary wrapped in TryResult; it takes no token.
 */
using Library.Infrastructure;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.ItemDownloaderApi
{
    public interface IItemDownloaderApi
    {
        Task<TryResult<IDictionary<string, string>>> TryDownloadItemAsync(string link, string path, IProgress<int> progress = default, CancellationToken cancellationToken = default);
    }
}
