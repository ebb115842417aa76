/*
 * Keeps the shopping basket of paid items, its discounted total, and a compact copy of the item
 * ids in registry settings. Every read or change of the item list, and every recalculation of the
 * total, happens under one async lock. Adding, deleting and restoring items all end by raising
 * ItemsChanged and recomputing the total. ItemsChanged carries a snapshot of the list, and
 * TotalPriceChanged is raised only when the sum changes. A change of subscription, or of an item's
 * Price, also triggers a recalculation; an item whose price drops to zero or null is removed.
 */
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Subscriptions;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Logic.Basket
{
    public class BasketService : IBasketService, IDisposable
    {
        /// <summary>
        /// A GUID's 16 bytes encode to 24 base64 characters, and the last two are always this
        /// padding. The saved ids drop the padding and restoring adds it back.
        /// </summary>
        private const string BaseItemIdEndsPart = "==";

        private readonly IItemsProvider _itemsProvider;
        private readonly ISubscriptionProvider _subscriptionProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        private readonly List<ModelItem> _items = new List<ModelItem>();
        /// <summary>
        /// Guards _items and the recalculation of _totalPrice. The lock is not reentrant, so a
        /// method holding it must not call another public method that takes it.
        /// </summary>
        private readonly AsyncLock _itemsAsyncLock = new AsyncLock();
        private decimal _totalPrice;

        public event EventHandler<decimal>? TotalPriceChanged;
        public event EventHandler<IReadOnlyCollection<ModelItem>>? ItemsChanged;

        public BasketService(IItemsProvider itemsProvider, ISubscriptionProvider subscriptionProvider, IRegistrySettingsProvider registrySettingsProvider)
        {
            _itemsProvider = itemsProvider;
            _subscriptionProvider = subscriptionProvider;
            _registrySettingsProvider = registrySettingsProvider;
            // Discounts depend on the subscription, so a subscription change has to reprice the
            // basket.
            _subscriptionProvider.OnSubscriptionChanged += OnSubscriptionChanged;
        }

        private void OnSubscriptionChanged(object? sender, EventArgs e)
        {
            // The total is summed under the items lock, as on every other change.
            async Task CalculateTotalPriceLockedAsync()
            {
                using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
                {
                    await CalculateTotalPriceAsync().ConfigureAwait(false);
                }
            }

            // The event handler is synchronous, so the recalculation runs detached. Failures go to
            // FireAndForgetSafeAsync instead of the raiser of the event.
            CalculateTotalPriceLockedAsync().FireAndForgetSafeAsync();
        }

        public Task<decimal> GetTotalPriceAsync()
        {
            // Returns the last computed total without taking the lock.
            return Task.FromResult(_totalPrice);
        }

        public async Task<IReadOnlyCollection<ModelItem>> GetItemsAsync()
        {
            using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // Returns a copy, so callers never see the list change under them.
                return new ReadOnlyCollection<ModelItem>(_items.ToArray());
            }
        }

        public async Task AddItemAsync(ModelItem item)
        {
            using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // Only items with a positive price may enter the basket. Duplicates are detected
                // by Id, not by reference.
                if (item.Price is null or <= 0)
                {
                    throw new InvalidOperationException("This is not paid");
                }

                if (_items.Select(i => i.Id).Contains(item.Id))
                {
                    throw new InvalidOperationException("This item already in basket");
                }

                _items.Add(item);
                // The item is watched so that a later price change reprices the basket or removes
                // the item.
                item.PropertyChanged += OnItemPropertyChanged;
                // Passing true saves the new id list to the registry before ItemsChanged is
                // raised.
                OnItemsChanged(true);
                await CalculateTotalPriceAsync().ConfigureAwait(false);
            }
        }

        public async Task DeleteItemAsync(ModelItem item)
        {
            using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // Deleting an item that is not in the basket does nothing and raises no events.
                if (_items.Remove(item) is false)
                {
                    return;
                }

                // The handler is detached so that the removed item no longer affects the total.
                item.PropertyChanged -= OnItemPropertyChanged;
                OnItemsChanged(true);
                await CalculateTotalPriceAsync().ConfigureAwait(false);
            }
        }

        public async Task DeleteAllItemsAsync()
        {
            using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // An empty basket is left alone, with no registry write and no events.
                if (_items.Any() is false)
                {
                    return;
                }

                _items.ForEach(item => item.PropertyChanged -= OnItemPropertyChanged);
                _items.Clear();
                OnItemsChanged(true);
                await CalculateTotalPriceAsync().ConfigureAwait(false);
            }
        }

        public void RestoreItemsFromSave()
        {
            // The restore runs on a pool thread so that the caller is not blocked by the lookup of
            // items. Errors are absorbed by FireAndForgetSafeAsync.
            Task.Run(RestoreItemsFromSaveInternalAsync).FireAndForgetSafeAsync();
        }

        private async Task RestoreItemsFromSaveInternalAsync()
        {
            // The saved value is a comma-separated list of 22-character ids. Any entry that is not
            // valid base64 of a 16-byte GUID becomes null and is dropped. An empty entry becomes
            // just "==", which fails to decode, so an empty saved value yields no ids.
            var ids = _registrySettingsProvider.Basket
                .EmptyIfNull()
                .Split(new[] { ',' })
                .Select(RestoreItemId)
                .Where(id => id is not null)
                .ToArray();
            if (ids.Any() is false)
            {
                return;
            }

            var items = await _itemsProvider.GetItemsByIdsAsync(ids!)
                .ConfigureAwait(false);
            // If the lookup fails, the basket stays as it is, with no error shown.
            if (items.IsFaulted)
            {
                return;
            }

            using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
            {
                // The same rules as AddItemAsync apply, but items are skipped instead of rejected.
                // A null price fails the lifted `> 0` comparison, so such items are left out, and
                // so are items already in the basket.
                var readyToAddItems = items.Value
                    .Where(item => item.Price > 0
                        && _items.Select(i => i.Id).Contains(item.Id) is false)
                    .ToArray();
                if (readyToAddItems.Any() is false)
                {
                    return;
                }

                foreach (var item in readyToAddItems)
                {
                    _items.Add(item);
                    item.PropertyChanged += OnItemPropertyChanged;
                }

                // Passing false skips the registry write, because the list was just loaded from
                // it.
                OnItemsChanged(false);
                await CalculateTotalPriceAsync().ConfigureAwait(false);
            }
        }

        private static string? RestoreItemId(string baseId)
        {
            try
            {
                // Example: a saved 22-character id plus "==" gives 24 characters, which decode to
                // 16 bytes and so to a GUID. Input of any other length or content throws and
                // yields null.
                var guid = new Guid(Convert.FromBase64String(baseId + BaseItemIdEndsPart));
                return guid.ToString();
            }
            catch
            {
                return null;
            }
        }

        private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnItemPropertyChangedAsync(sender, e).FireAndForgetSafeAsync();
        }

        private async Task OnItemPropertyChangedAsync(object? sender, PropertyChangedEventArgs e)
        {
            // Only Price changes matter here; all other property changes are ignored.
            if (e.PropertyName.Equals(nameof(ModelItem.Price)) is false)
            {
                return;
            }

            if (sender is not ModelItem item)
            {
                throw new ArgumentException("sender is not ModelItem");
            }

            // A positive price only reprices the basket. A zero or null price removes the item
            // through DeleteItemAsync, which is called without holding the lock because it takes
            // the lock itself.
            if (item.Price is not null and > 0)
            {
                using (await _itemsAsyncLock.LockAsync().ConfigureAwait(false))
                {
                    await CalculateTotalPriceAsync().ConfigureAwait(false);
                }
            }
            else
            {
                await DeleteItemAsync(item).ConfigureAwait(false);
            }
        }

        private void OnItemsChanged(bool isNeedSaveItemsToRegistry)
        {
            if (isNeedSaveItemsToRegistry)
            {
                SaveItemsToRegistry();
            }

            // Called while the lock is held, so the snapshot is consistent with the saved id list.
            ItemsChanged?.Invoke(this, new ReadOnlyCollection<ModelItem>(_items.ToArray()));
        }

        private void SaveItemsToRegistry()
        {
            try
            {
                // Ids that are not GUIDs are left out, so such items are not restored after a
                // restart. A failed write is swallowed so that it cannot undo an add or delete
                // that has already happened.
                _registrySettingsProvider.Basket = string.Join(",", _items
                    .Select(item => PrepareItemId(item.Id))
                    .Where(id => id is not null));
            }
            catch
            {
                // ignored
            }
        }

        private static string? PrepareItemId(string itemId)
        {
            try
            {
                // Example: a GUID becomes 16 bytes, those become 24 base64 characters ending in
                // "==", and the stored form is the first 22 characters.
                if (Guid.TryParse(itemId, out var guid) is false)
                {
                    return null;
                }

                var result = Convert.ToBase64String(guid.ToByteArray());
                return result.EndsWith(BaseItemIdEndsPart, StringComparison.Ordinal)
                    ? result.Substring(0, result.Length - 2)
                    : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Callers must hold _itemsAsyncLock, and all the callers shown do. The total is rebuilt
        /// from zero on every call. Each item also gets its discounted price and benefit percent
        /// written back onto it. A null discounted price adds 0, so items priced 10 and null give a
        /// total of 10. The event fires only if the new sum differs from the previous one.
        /// </summary>
        private async Task CalculateTotalPriceAsync()
        {
            var oldTotalPrice = _totalPrice;
            _totalPrice = 0;
            foreach (var item in _items)
            {
                var itemPriceWithDiscount = await _subscriptionProvider.GetItemPriceWithDiscountAsync(item).ConfigureAwait(false);
                (item.PriceWithDiscount, item.PriceBenefitPercent) = itemPriceWithDiscount;
                _totalPrice += itemPriceWithDiscount.Item1 ?? 0;
            }

            if (oldTotalPrice != _totalPrice)
            {
                TotalPriceChanged?.Invoke(this, _totalPrice);
            }
        }

        public void Dispose()
        {
            // Only the subscription handler is detached here.
            _subscriptionProvider.OnSubscriptionChanged -= OnSubscriptionChanged;
        }
    }
}
