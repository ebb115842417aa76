using System;
using System.IO;
using System.Threading.Tasks;
using Library.Api.ItemDownloaderApi;
using Library.Analytics.Logger;
using Library.Archives;
using Library.Data.CacheFolderProvider;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.ExceptionHandler;
using Library.Logic.ExceptionHandler.Models;
using Library.Logic.HashSumChecker;
using Library.Logic.LimitHelpers;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Subscriptions;
using Library.Services.Items;
using Nito.AsyncEx;

namespace Library.Logic.DownloadQueue
{
    /// <summary>
    /// Downloads items one at a time into their folders of the cache: the link and hash of the model, the
    /// archive, its hash checked, its files extracted. The item's state follows each step and is saved to
    /// the database; a failed step leaves it in an error state. A download the user asks for must pass the
    /// download limits and the subscription's drops first.
    /// </summary>
    public class DownloadTaskQueue : IDownloadTaskQueue
    {
        private readonly IItemsService _itemsService;
        private readonly IItemsProvider _itemsProvider;
        private readonly IItemDownloaderApi _itemDownloaderApi;
        private readonly IArchiveExtractor _archiveExtractor;
        private readonly ICacheFolderProvider _cacheFolderProvider;
        private readonly IHashSumChecker _hashSumChecker;
        private readonly ISubscriptionProvider _subscriptionProvider;
        private readonly IDownloadTimeLimitHelper _downloadTimeLimitHelper;
        private readonly IDownloadTotalLimitHelper _downloadTotalLimitHelper;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly AsyncLock _queueLock = new AsyncLock();

        public DownloadTaskQueue(IItemsService itemsService, IItemsProvider itemsProvider, IItemDownloaderApi itemDownloaderApi,
            IArchiveExtractor archiveExtractor, ICacheFolderProvider cacheFolderProvider, IHashSumChecker hashSumChecker,
            ISubscriptionProvider subscriptionProvider, IDownloadTimeLimitHelper downloadTimeLimitHelper,
            IDownloadTotalLimitHelper downloadTotalLimitHelper, IRegistrySettingsProvider registrySettingsProvider, IExceptionHandler exceptionHandler)
        {
            _itemsService = itemsService;
            _itemsProvider = itemsProvider;
            _itemDownloaderApi = itemDownloaderApi;
            _archiveExtractor = archiveExtractor;
            _cacheFolderProvider = cacheFolderProvider;
            _hashSumChecker = hashSumChecker;
            _subscriptionProvider = subscriptionProvider;
            _downloadTimeLimitHelper = downloadTimeLimitHelper;
            _downloadTotalLimitHelper = downloadTotalLimitHelper;
            _registrySettingsProvider = registrySettingsProvider;
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Completes when the item's download has ended, well or not; its state tells which.
        /// </summary>
        public async Task AddTaskAsync(ModelItem item, bool isUserRequest)
        {
            await SetStateAsync(item, ItemState.Queued).ConfigureAwait(false);

            using (await _queueLock.LockAsync().ConfigureAwait(false))
            {
                var isCounted = false;
                try
                {
                    if (isUserRequest)
                    {
                        await CountDownloadAsync(item).ConfigureAwait(false);
                        isCounted = true;
                    }

                    await DownloadAsync(item).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _exceptionHandler.HandleException(e, ExceptionType.Handled, false, isUserRequest ? NotificationMode.Notify : NotificationMode.Suppress);
                    if (isCounted)
                    {
                        await _downloadTimeLimitHelper.RestoreOneUseAsync().ConfigureAwait(false);
                        await _downloadTotalLimitHelper.RestoreOneUseAsync().ConfigureAwait(false);
                    }

                    await SetStateAsync(item, item.State == ItemState.Extraction ? ItemState.ExtractionError : ItemState.DownloadingError).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Throws when a limit is reached or the subscription has no drop left; else the download is counted.
        /// </summary>
        private async Task CountDownloadAsync(ModelItem item)
        {
            if (await _downloadTimeLimitHelper.IsLimitExpiredAsync().ConfigureAwait(false) == LimitState.LimitReached)
                throw new InvalidOperationException("The downloads of a minute are used up");

            var totalLimit = await _downloadTotalLimitHelper.IsLimitExpiredAsync().ConfigureAwait(false);
            if (totalLimit == LimitState.LimitReached || totalLimit == LimitState.Error)
                throw new InvalidOperationException("The downloads of a day are used up");

            var canDrop = await _subscriptionProvider.CanDropAsync().ConfigureAwait(false);
            if (canDrop.IsFaulted || !canDrop.Value)
                throw new InvalidOperationException("No drop is left", canDrop.Exception);

            if (item.IsFree)
                await _subscriptionProvider.DropFreeItemAsync(item, false).ConfigureAwait(false);
            else
                await _subscriptionProvider.DropPaidItemAsync(item, false).ConfigureAwait(false);

            await _downloadTimeLimitHelper.WriteOneUseAsync().ConfigureAwait(false);
            await _downloadTotalLimitHelper.WriteOneUseAsync().ConfigureAwait(false);
        }

        private async Task DownloadAsync(ModelItem item)
        {
            var link = Check(await _itemsService.GetItemLinkAsync(item.Id, _registrySettingsProvider.Token).ConfigureAwait(false));
            var folder = Path.Combine(Check(await _cacheFolderProvider.GetFolderAsync().ConfigureAwait(false)), "Cache", item.Id);
            folder.CreateDirectoryIfMissing();
            var archive = Path.Combine(folder, item.Id + ".7z");

            await SetStateAsync(item, ItemState.Downloading).ConfigureAwait(false);
            try
            {
                Check(await _itemDownloaderApi.TryDownloadItemAsync(link.Link, archive, new Progress<int>(percent => item.Progress = percent)).ConfigureAwait(false));
                if (!Check(_hashSumChecker.CheckFile(archive, link.Hash)))
                    throw new InvalidDataException($"The archive of the item {item.Id} differs from its hash");

                await SetStateAsync(item, ItemState.Extraction).ConfigureAwait(false);
                Check(await _archiveExtractor.ExtractAsync(archive, folder).ConfigureAwait(false));
            }
            finally
            {
                archive.RemoveFileSafe();
            }

            await SetStateAsync(item, ItemState.Cached).ConfigureAwait(false);
        }

        private async Task SetStateAsync(ModelItem item, ItemState state)
        {
            item.State = state;
            Check(await _itemsProvider.UpdateItemAsync(item).ConfigureAwait(false));
        }

        private static T Check<T>(TryResult<T> result) => result.IsFaulted ? throw result.Exception ?? new InvalidOperationException("No result") : result.Value;

        private static void Check(TryResult result)
        {
            if (result.IsFaulted) throw result.Exception ?? new InvalidOperationException("No result");
        }
    }
}
