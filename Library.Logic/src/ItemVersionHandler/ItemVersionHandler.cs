/*
 * Acts on items whose Version differs from PreviousVersion. For each such item whose previous
 * version is not 0, it clears the item's images. If the item is also free and its category chain
 * ends in the "Scripts" category, it also clears the item's cache and queues the item for download
 * again. Every changed item then gets its PreviousVersion set to its Version, whether or not the
 * action ran.
 */
using System.Linq;
using System.Threading.Tasks;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Infrastructure.Extensions;
using Library.Logic.DownloadQueue;

namespace Library.Logic.ItemVersionHandler
{
    /// <inheritdoc />
    public class ItemVersionHandler : IItemVersionHandler
    {
        private const string UpdateItemCacheInTab = "Scripts";

        private readonly IItemsProvider _itemsProvider;
        private readonly IDownloadTaskQueue _downloadTaskQueue;


        /// <summary>
        /// Initializes a new instance of the <see cref="ItemVersionHandler" /> class
        /// </summary>
        /// <param name="itemsProvider">Exemplar of the <see cref="IItemsProvider"/> implementation</param>
        /// <param name="downloadTaskQueue">Exemplar of the <see cref="IDownloadTaskQueue"/> implementation</param>
        public ItemVersionHandler(IItemsProvider itemsProvider, IDownloadTaskQueue downloadTaskQueue)
        {
            _itemsProvider = itemsProvider;
            _downloadTaskQueue = downloadTaskQueue;
        }


        /// <inheritdoc />
        public async Task UpdateItemsAsync()
        {
            // Get items
            Infrastructure.TryResult<System.Collections.Generic.ICollection<ModelItem>> itemsResult = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);
            // A failed fetch ends the pass with no item acted on and no PreviousVersion changed.
            if (itemsResult.IsFaulted) return;


            // Get items with new versions
            ModelItem[] itemsWithUpdatedVersions = itemsResult.Value.Where(i => i.Version != i.PreviousVersion).ToArray();


            // For each such item perform compensatory action (except version 0 -> XXX update)
            foreach (ModelItem updatedItem in itemsWithUpdatedVersions)
            {
                // A PreviousVersion of 0 skips the clean-up, but the version is still recorded
                // below.
                if (updatedItem.PreviousVersion != 0)
                {
                    await ActionOnItemWithUpdatedVersionAsync(updatedItem).ConfigureAwait(false);
                }

                // This records the version on this item object, so a later pass over the same
                // object no longer sees it as changed.
                updatedItem.PreviousVersion = updatedItem.Version;
            }
        }

        private async Task ActionOnItemWithUpdatedVersionAsync(ModelItem item)
        {
            // Images are cleared for every acted-on item; cache clearing and re-download only
            // follow for free "Scripts" items.
            await _itemsProvider.ClearItemImagesAsync(item).ConfigureAwait(false);

            // The category is followed through Parent with Flatten, and the last element reached
            // is compared by English name with "Scripts", ignoring case.
            if (item.IsFree && item.Category.Flatten(c => c.Parent).Last().EnglishName.IsEqualsIgnoreCase(UpdateItemCacheInTab))
            {
                await _itemsProvider.ClearItemCacheAsync(item).ConfigureAwait(false);

                await _downloadTaskQueue.AddTaskAsync(item, false).ConfigureAwait(false);
            }
        }
    }
}
