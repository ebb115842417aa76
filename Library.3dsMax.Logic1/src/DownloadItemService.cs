/*
 * Starts downloads of items by id, then waits until the local database reports how each one ended.
 * DownloadAsync launches one shell command per item and then only reads the items' states once a
 * second through the repository. The first item is started alone, and if it never leaves
 * NotLoaded, the rest are not started. The remaining items are then started, and all items are
 * polled until they finish or time out. Failed items get one retry, and the outcome is reduced to
 * a DownloadItemResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Library.Analytics.Impl.Logger;
using Library.Common;
using Library.Data.Database;
using Library.Data.Repository.Items;
using Library.Domain.Entities;
using Library.Infrastructure;

namespace Library._3dsMax.Logic1
{
    public class DownloadItemService
    {
        public const string DownloadItemCommand = "DownloadItem";

        /// <summary>
        /// Both limits count one-second polls. The do-while in WaitForBeginDownloadingAsync checks
        /// the counter after each poll, so it polls at most 21 times.
        /// </summary>
        private const int WaitBeginDownloadingSeconds = 20;
        /// <summary>
        /// WaitAllDownloadingAsync polls at most 1200 times per call, which is about twenty minutes
        /// plus query time; the retry call gets a fresh budget.
        /// </summary>
        private const int DownloadingTimeoutSeconds = 1200;

        private readonly ItemsRepository _itemsRepository;
        private readonly DatabaseProvider _databaseProvider;

        /// <summary>
        /// The repository shares this DatabaseProvider. The database is not initialized here but on
        /// the first DownloadAsync call that finds it uninitialized.
        /// </summary>
        public DownloadItemService()
        {
            _databaseProvider = new DatabaseProvider(ConfigurationTokens.LocalAppDataFolderName);
            _itemsRepository = new ItemsRepository(new Logger(null), _databaseProvider);
        }

        public async Task<DownloadItemResult> DownloadAsync(params string[] ids)
        {
            if (_databaseProvider.IsDataBaseInitialized == false)
                await _databaseProvider.InitializeDatabaseAsync().ConfigureAwait(false);

            var items = await GetItemsAsync(ids).ConfigureAwait(false);
            // When the repository finds none of the ids, nothing is started and the result is
            // Success.
            if (items.Any() == false)
                return DownloadItemResult.Success;

            StartDownloading(items.Take(1));
            var firstItem = await WaitForBeginDownloadingAsync(items.Take(1).ToArray())
                .ConfigureAwait(false);

            // Single expects the lookup of one id to return exactly one item. If that item is
            // still NotLoaded after the wait, the remaining items are never started.
            if (IsItemNotLoaded(firstItem.Single()))
                return DownloadItemResult.BeginDownloadingError;

            // Later items are not checked for NotLoaded here; those still NotLoaded come back from
            // WaitAllDownloadingAsync on its first poll and count as failed.
            StartDownloading(items.Skip(1));
            var nextItems = await WaitForBeginDownloadingAsync(items.Skip(1).ToArray())
                .ConfigureAwait(false);

            items = firstItem.Concat(nextItems).ToArray();
            // firstItem and nextItems are copies re-read from the database, so every state checked
            // below is the one read by the latest poll.
            items = await WaitAllDownloadingAsync(items).ConfigureAwait(false);

            if (items.All(IsItemSuccessDownloaded))
                return DownloadItemResult.Success;

            // Failed items get exactly one more try; items timed out or staying NotLoaded are not
            // retried.
            var itemsFailDownloaded = items.Where(IsItemFailDownloaded).ToArray();

            // Relaunches only the items that are in an error state; the other items keep the
            // states read by the last poll.
            StartDownloading(itemsFailDownloaded);
            items = items.Where(item => IsItemFailDownloaded(item) == false)
                .Concat(await WaitAllDownloadingAsync(itemsFailDownloaded).ConfigureAwait(false)).ToArray();

            // After the retry, the retried items are checked as they are now, beside the rest.
            return items.All(IsItemSuccessDownloaded) ? DownloadItemResult.Success : DownloadItemResult.AnyFail;
        }

        private static void StartDownloading(IEnumerable<Item> items)
        {
            // Each id launches one shell-executed URI; for example, id 42 gives
            // {CommandPrefix}//DownloadItem?id=42. Whatever handles that URI does the download and
            // writes the states that the polls read.
            var ids = items.Select(item => item.Id);

            foreach (var id in ids)
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = $"{ConfigurationTokens.CommandPrefix}//{DownloadItemCommand}?id={id}",
                    UseShellExecute = true
                });
            }
        }

        private async Task<Item[]> GetItemsAsync(string[] ids)
        {
            var itemsResult = await _itemsRepository.GetItemsByIdAsync(ids).ConfigureAwait(false);
            // A faulted repository result is rethrown, so a database error during any poll ends
            // DownloadAsync with that exception.
            if (itemsResult.IsFaulted)
                throw itemsResult.Exception;

            return itemsResult.Value.ToArray();
        }

        private async Task<Item[]> WaitForBeginDownloadingAsync(Item[] items)
        {
            if (items.Any() == false)
                return items;

            // The first check comes after a one-second delay, so even an item already past
            // NotLoaded costs one poll. The loop stops early once no item is NotLoaded; otherwise
            // it returns the states from its last read.
            var secondsPassed = 0;
            do
            {
                await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                items = await GetItemsAsync(items.Select(item => item.Id).ToArray()).ConfigureAwait(false);
                if (items.Any(IsItemNotLoaded) == false)
                    break;
            } while (secondsPassed++ < WaitBeginDownloadingSeconds);

            return items;
        }

        /// <summary>
        /// Returns the items that reached a final state or stay NotLoaded, and those still
        /// downloading after about 1200 seconds as they are then.
        /// </summary>
        private async Task<Item[]> WaitAllDownloadingAsync(Item[] items)
        {
            var itemsDownloaded = new List<Item>();
            var secondsPassed = 0;
            // Each pass moves items that are final or NotLoaded into itemsDownloaded and keeps
            // only the ones still in a downloading state for the next pass.
            while (items.Any() && secondsPassed++ < DownloadingTimeoutSeconds)
            {
                await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                items = await GetItemsAsync(items.Select(item => item.Id).ToArray()).ConfigureAwait(false);

                itemsDownloaded.AddRange(items.Where(item => IsItemDownloaded(item) || IsItemNotLoaded(item)));
                items = items.Where(IsItemDownloading).ToArray();
            }

            return itemsDownloaded.Concat(items).ToArray();
        }

        private static bool IsItemNotLoaded(Item item) =>
            item.State == Item.DownloadingStates.NotLoaded;

        private static bool IsItemDownloading(Item item) =>
            item.State == Item.DownloadingStates.GettingDownloadingLink
            || item.State == Item.DownloadingStates.Downloading
            || item.State == Item.DownloadingStates.UnpackingInProgress;

        private static bool IsItemDownloaded(Item item) =>
            IsItemSuccessDownloaded(item) || IsItemFailDownloaded(item);

        private static bool IsItemSuccessDownloaded(Item item) =>
            item.State == Item.DownloadingStates.AlreadyLoaded;

        private static bool IsItemFailDownloaded(Item item) =>
            item.State == Item.DownloadingStates.GettingDownloadingLinkError
            || item.State == Item.DownloadingStates.InstallingToSoftwareError;
    }

    /// <summary>
    /// Success also covers the case where no items are found. BeginDownloadingError means the first
    /// item stayed NotLoaded. AnyFail means that after the retry, some item ended in a state other
    /// than AlreadyLoaded.
    /// </summary>
    public enum DownloadItemResult
    {
        Success = 0,
        AnyFail = 1,
        BeginDownloadingError = 2
    }
}
