using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Data.Providers.Vendors;
using Library.Domain.Models;
using Library.Logic.Comparers.Vendors;
using Library.Logic.Filters.Impl;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.VendorFilter.Models;

namespace Library.Logic.VendorFilter
{
    /// <summary>
    /// The vendors to show. The marks are all vendors when the settings say so, else the vendors of the items
    /// shown last; they are sorted as the settings say.
    /// </summary>
    public class VendorFilter : MarkFilter<VendorItem, MarkVendor>, IVendorFilter
    {
        private readonly IVendorsProvider _vendorsProvider;
        private readonly IItemsProvider _itemsProvider;
        private readonly ICollectionsProvider _collectionsProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;
        private IReadOnlyCollection<VendorItem> _shownItemsVendors = new VendorItem[0];

        public VendorFilter(IVendorsProvider vendorsProvider, IItemsProvider itemsProvider, ICollectionsProvider collectionsProvider, IRegistrySettingsProvider registrySettingsProvider)
            : base(vendor => new MarkVendor { Vendor = vendor }, mark => mark.Vendor, mark => mark.IsChecked, (mark, value) => mark.IsChecked = value)
        {
            _vendorsProvider = vendorsProvider;
            _itemsProvider = itemsProvider;
            _collectionsProvider = collectionsProvider;
            _registrySettingsProvider = registrySettingsProvider;
            MarksChanged += (sender, e) => MarkVendorCollectionChanged?.Invoke(this, e);
        }

        public event EventHandler SortVendorTypeChanged;
        public event EventHandler IsShowAllVendorsChanged;
        public event EventHandler MarkVendorCollectionChanged;

        public bool IsShowAllVendors => _registrySettingsProvider.IsShowAllVendors;

        public SortVendorType SortVendorType => _registrySettingsProvider.SortVendorType;

        public IReadOnlyCollection<MarkVendor> MarkVendorCollection => Marks;

        public Task<IReadOnlyCollection<VendorItem>> GetSelectedVendorsAsync() => GetSelectedAsync();

        public void DeselectAllVendors() => DeselectAll();

        public async Task RefreshVendorMarksAsync(CancellationToken token = default)
        {
            var vendors = IsShowAllVendors ? await _vendorsProvider.GetItemsAsync().ConfigureAwait(false) : _shownItemsVendors.ToArray();
            if (!vendors.IsFaulted)
            {
                SetMarks(vendors.Value.OrderBy(vendor => vendor, new VendorItemComparer(SortVendorType, _registrySettingsProvider.Locale)));
            }
        }

        public Task ShowAllVendorMarksAsync(CancellationToken token = default) => SetShowAllVendorsAsync(true, token);

        public Task ShowSavedVendorMarksAsync(CancellationToken token = default) => SetShowAllVendorsAsync(false, token);

        public Task ChangeSortVendorsTypeAsync(SortVendorType sortVendorType, CancellationToken token = default)
        {
            if (SortVendorType == sortVendorType)
            {
                return Task.CompletedTask;
            }

            _registrySettingsProvider.SortVendorType = sortVendorType;
            SortVendorTypeChanged?.Invoke(this, EventArgs.Empty);
            return RefreshVendorMarksAsync(token);
        }

        public async Task RefreshVendorsByCategoryIdsAsync(IEnumerable<int> categoryIds, CancellationToken token = default)
        {
            var items = await _itemsProvider.GetItemsAsync(categoryIds).ConfigureAwait(false);
            await SetShownItemsAsync(items.IsFaulted ? new ModelItem[0] : items.Value, token).ConfigureAwait(false);
        }

        public async Task RefreshVendorsByCategoryAndItemIdsAsync(IEnumerable<int> categoryIds, IEnumerable<ModelItem> items, CancellationToken token = default)
        {
            var categoryItems = await _itemsProvider.GetItemsAsync(categoryIds).ConfigureAwait(false);
            await SetShownItemsAsync((categoryItems.IsFaulted ? new ModelItem[0] : categoryItems.Value).Concat(items), token).ConfigureAwait(false);
        }

        public async Task RefreshVendorsByCollectionIdAsync(int collectionId, CancellationToken token = default)
        {
            var collection = await _collectionsProvider.GetCollectionAsync(collectionId).ConfigureAwait(false);
            await SetShownItemsAsync(collection.IsFaulted ? new ModelItem[0] : collection.Value.Items.Select(item => item.Item), token).ConfigureAwait(false);
        }

        private Task SetShownItemsAsync(IEnumerable<ModelItem> items, CancellationToken token)
        {
            _shownItemsVendors = items.Select(item => item.Vendor).Where(vendor => vendor != null).Distinct().ToArray();
            return RefreshVendorMarksAsync(token);
        }

        private Task SetShowAllVendorsAsync(bool isShowAllVendors, CancellationToken token)
        {
            if (IsShowAllVendors != isShowAllVendors)
            {
                _registrySettingsProvider.IsShowAllVendors = isShowAllVendors;
                IsShowAllVendorsChanged?.Invoke(this, EventArgs.Empty);
            }

            return RefreshVendorMarksAsync(token);
        }
    }
}
