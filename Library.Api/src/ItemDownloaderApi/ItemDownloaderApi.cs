/*
 * Item download entry point. It passes the link, target path, progress reporter and cancellation
 * token straight to the injected ISimpleFileDownloader and returns its TryResult unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Items;
using Library.Infrastructure;
using Library.Infrastructure.Network;

namespace Library.Api.ItemDownloaderApi
{
    public class ItemDownloaderApi : IItemDownloaderApi
    {
        private readonly IItemsApi _itemsApi;
        private readonly ISimpleFileDownloader _simpleFileDownloader;

        public ItemDownloaderApi(
            IItemsApi itemsApi,
            ISimpleFileDownloader simpleFileDownloader)
        {
            this._itemsApi = itemsApi;
            this._simpleFileDownloader = simpleFileDownloader;
        }

        public async Task<TryResult<IDictionary<string,string>>> TryDownloadItemAsync(string link, string path, IProgress<int> progress = null, CancellationToken cancellationToken = default)
        {
            // The third argument is a fixed true for every item download. ConfigureAwait(false)
            // keeps the continuation off any captured synchronization context, so a caller on a UI
            // thread does not need that thread free for this method to finish.
            return await this._simpleFileDownloader.TryDownloadFileAsync(
                link, 
                path, 
                true, 
                progress, 
                cancellationToken: cancellationToken
            ).ConfigureAwait(false);
        }

    }
}
