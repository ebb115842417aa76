/*
 * Selects catalogue items for display by loading them from a provider, then passing them through
 * one shared filter chain. The source is all items, one category, one collection, or the result of
 * the query filter. The chain first runs the filter applyer, then narrows by form, vendor and
 * material whenever each of those filters is applied. Category results are also ordered by a
 * comparer built from the sort setting and the free filter, and paid and pro items are spread
 * among simple ones when pro is unavailable. Provider failures come back as faulted results with
 * their payload type changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.Comparers.Models;
using Library.Logic.FormFilter;
using Library.Logic.Filters;
using Library.Logic.ItemsFilterApplyer;
using Library.Logic.MaterialFilter;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.VendorFilter;

namespace Library.Logic.ItemsSelector
{
    public class ItemsSelector : IItemsSelector
    {
        /// <summary>
        /// Group size for interleaving: with 3, up to two paid or pro items are emitted before each
        /// simple item.
        /// </summary>
        private const int PasteSimpleItemBetweenPaidAndProEvery = 3;

        private readonly IFormFilter _formFilter;
        private readonly IFilterByFree _filterByFree;
        private readonly IVendorFilter _vendorFilter;
        private readonly IItemsProvider _itemsProvider;
        private readonly IMaterialFilter _materialFilter;
        private readonly IFilterByItemsQuery _filterByItemsQuery;
        private readonly IItemsFilterApplyer _itemsFilterApplyer;
        private readonly ICollectionsProvider _collectionsProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        public ItemsSelector(IFormFilter formFilter, IFilterByFree filterByFree, IVendorFilter vendorFilter, IItemsProvider itemsProvider, IMaterialFilter materialFilter,
            IFilterByItemsQuery filterByItemsQuery, IItemsFilterApplyer itemsFilterApplyer, ICollectionsProvider collectionsProvider, IRegistrySettingsProvider registrySettingsProvider)
        {
            _formFilter = formFilter;
            _filterByFree = filterByFree;
            _vendorFilter = vendorFilter;
            _itemsProvider = itemsProvider;
            _materialFilter = materialFilter;
            _filterByItemsQuery = filterByItemsQuery;
            _itemsFilterApplyer = itemsFilterApplyer;
            _collectionsProvider = collectionsProvider;
            _registrySettingsProvider = registrySettingsProvider;
        }

        public async Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsWithoutSortingAsync()
        {
            TryResult<ICollection<ModelItem>> itemsTryResult = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);

            if (itemsTryResult.IsFaulted)
                return itemsTryResult.ChangePayload();

            // No sorting here; true makes the filter applyer take the current application mode
            // into account.
            return await GetFilteredItemsAsync(itemsTryResult.Value, true).ConfigureAwait(false);
        }

        public async Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsByCategoryAsync(int categoryId, bool isProAvailable)
        {
            TryResult<ICollection<ModelItem>> itemsTryResult = await _itemsProvider.GetItemsAsync(categoryId).ConfigureAwait(false);

            if (itemsTryResult.IsFaulted)
                return itemsTryResult.ChangePayload();

            return await GetFilteredAndSortedItemsAsync(itemsTryResult.Value, isProAvailable, true)
                .ConfigureAwait(false);
        }

        public async Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsByCollectionAsync(int collectionId, bool isProAvailable)
        {
            TryResult<CollectionItem> collectionTryResult = await _collectionsProvider.GetCollectionAsync(collectionId).ConfigureAwait(false);

            if (collectionTryResult.IsFaulted)
                return collectionTryResult.ChangePayload();

            // Collection contents are filtered with false, so the current application mode is not
            // applied to them.
            ModelItem[] items = await GetFilteredItemsAsync(collectionTryResult.Value.Items.Select(item => item.Item), false)
                .ConfigureAwait(false);

            // Keyed by item id so the ordering below can read when each item was added to the
            // collection; ToDictionary throws if two entries share an id.
            Dictionary<string, CollectionModelItem> collectionItems = collectionTryResult.Value.Items.ToDictionary(item => item.Item.Id);

            // Most recent additions to the collection come first, and ties fall back to the item's
            // own creation time, also newest first.
            return items.OrderByDescending(item => collectionItems[item.Id].CreatedAt)
                .ThenByDescending(item => item.CreatedAt)
                .ToArray();
        }

        public async Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsForFilteredCategoriesAsync()
        {
            // Returns a failed result instead of throwing when the query filter has not been
            // applied.
            if (!_filterByItemsQuery.IsFilterApplied)
                return new InvalidOperationException("Filter must be applied").ToFailedTryResult();

            IReadOnlyCollection<ModelItem> itemsForFilteredCategories = await _filterByItemsQuery.GetFilteredItemsAsync().ConfigureAwait(false);
            return await GetFilteredItemsAsync(itemsForFilteredCategories, true).ConfigureAwait(false);
        }

        private async Task<ModelItem[]> GetFilteredAndSortedItemsAsync(IEnumerable<ModelItem> items, bool isProAvailable, bool isApplyCurrentApplicationMode)
        {
            IEnumerable<ModelItem> filteredItems = await GetFilteredItemsAsync(items, isApplyCurrentApplicationMode).ConfigureAwait(false);
            // The comparer depends on the stored sort type and on whether the free filter is on;
            // OrderBy is stable, so equal items keep their filtered order.
            var modelItemComparer = new ModelItemComparer(_registrySettingsProvider.SortItemType, _filterByFree.IsFilterApplied);
            IOrderedEnumerable<ModelItem> sortedItems = filteredItems.OrderBy(item => item, modelItemComparer);

            return isProAvailable
                ? sortedItems.ToArray()
                : PasteSimpleModelsBetweenPaidAndPro(sortedItems).ToArray();
        }

        /// <summary>
        /// The leading run of paid or pro items is buffered until the first simple item, meaning a
        /// null or zero price and not professional. From then on, up to two buffered items are
        /// yielded before every item, whatever its kind. Example: P1 P2 P3 P4 P5 S1 S2 becomes P1
        /// P2 S1 P3 P4 S2 P5.
        /// </summary>
        private static IEnumerable<ModelItem> PasteSimpleModelsBetweenPaidAndPro(IEnumerable<ModelItem> items)
        {
            bool isPaidAndProEnded = false;
            var paidAndProItems = new Queue<ModelItem>();

            foreach (ModelItem item in items)
            {
                if (isPaidAndProEnded == false)
                {
                    // A null price counts as zero, so such an item is simple unless it is
                    // professional.
                    if ((item.Price ?? 0) > 0 || item.IsProfessional)
                    {
                        paidAndProItems.Enqueue(item);
                        continue;
                    }

                    isPaidAndProEnded = true;
                }

                // The query is lazy, and TakeWhile checks the queue before each Dequeue, so a
                // short or empty queue ends it early without throwing.
                IEnumerable<ModelItem> pastedPaidAndProItems = Enumerable.Range(0, PasteSimpleItemBetweenPaidAndProEvery - 1)
                    .TakeWhile(_ => paidAndProItems.Any())
                    .Select(_ => paidAndProItems.Dequeue());

                foreach (ModelItem paidOrProItem in pastedPaidAndProItems)
                    yield return paidOrProItem;

                yield return item;
            }

            // Flushes whatever is still buffered, which is the whole input when no simple item
            // ever appears.
            while (paidAndProItems.Any())
                yield return paidAndProItems.Dequeue();
        }

        private async Task<ModelItem[]> GetFilteredItemsAsync(IEnumerable<ModelItem> items, bool isApplyCurrentApplicationMode)
        {
            // The applyer runs first; the filters below only add deferred Where clauses, which run
            // when ToArray is called at the end.
            items = await _itemsFilterApplyer.ApplyFiltersAsync(items, isApplyCurrentApplicationMode).ConfigureAwait(false);

            if (await _formFilter.IsFilterAppliedAsync().ConfigureAwait(false))
            {
                IReadOnlyCollection<ItemForm> selectedForms = await _formFilter.GetSelectedFormsAsync().ConfigureAwait(false);
                // A hash set keeps each per-item membership check constant time.
                var selectedFormsHashSet = selectedForms.ToHashSet();

                items = items.Where(item => selectedFormsHashSet.Contains(item.ItemForm));
            }

            if (await _vendorFilter.IsFilterAppliedAsync().ConfigureAwait(false))
            {
                IReadOnlyCollection<VendorItem> selectedVendors = await _vendorFilter.GetSelectedVendorsAsync().ConfigureAwait(false);
                var selectedVendorsIds = selectedVendors.Select(vendor => vendor.Id).ToHashSet();

                // While the vendor filter is applied, items with no vendor are always dropped.
                items = items.Where(item => item.Vendor != null && selectedVendorsIds.Contains(item.Vendor.Id));
            }

            if (await _materialFilter.IsFilterAppliedAsync().ConfigureAwait(false))
            {
                IReadOnlyCollection<ItemMaterial> selectedMaterials = await _materialFilter.GetSelectedMaterialsAsync().ConfigureAwait(false);
                var selectedMaterialsHashSet = selectedMaterials.ToHashSet();

                // An item stays if at least one of its materials is selected, so an item with no
                // materials is excluded.
                items = items.Where(item => item.ItemMaterials.Any(material => selectedMaterialsHashSet.Contains(material)));
            }

            // Materialising once here runs every queued filter in a single pass and returns a
            // fixed array.
            return items.ToArray();
        }
    }
}
