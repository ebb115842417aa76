/*
 * Keeps the vendor list in memory, keyed by vendor id, and mirrors each change made by an update
 * into the vendors repository. A load replaces the cache with whatever the repository returns. An
 * update compares an incoming full list against the cache: it updates changed vendors, deletes
 * missing ones and adds new ones, calling the repository before each cache change. Lookups go
 * through the base class, so they wait while a load or update is in progress.
 */
using Library.Analytics.Logger;
using Library.Data.Extensions;
using Library.Data.Repository.Vendors;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Data.Providers.Vendors
{
    public class VendorsProvider : BaseProvider<VendorDto>, IVendorsProvider
    {
        private readonly IVendorsRepository _vendorsRepository;
        /// <summary>
        /// Holds the same VendorItem instances that GetItemsAsync hands out, so edits made in place
        /// during an update are visible to earlier callers.
        /// </summary>
        private readonly ConcurrentDictionary<int, VendorItem> _vendors = new ConcurrentDictionary<int, VendorItem>();

        public VendorsProvider(ILogger logger, IVendorsRepository vendorsRepository) : base(logger)
        {
            _vendorsRepository = vendorsRepository;
        }

        protected override async Task<TryResult> InitializeCacheInternalAsync()
        {
            // Cleared first, so a failed or empty load leaves the cache empty.
            _vendors.Clear();

            var vendorsResult = await _vendorsRepository.GetVendorsAsync().ConfigureAwait(false);
            // A faulted or empty repository result is passed on with its payload changed, and the
            // cache stays empty.
            if (vendorsResult.IsFaulted || vendorsResult.Value.Any() == false)
            {
                return vendorsResult.ChangePayload();
            }

            // When ids repeat, TryAdd keeps the first vendor.
            vendorsResult.Value.ForEach(vendor => _vendors.TryAdd(vendor.Id, vendor.ToModel()));

            return TryResult.Success;
        }

        protected override async Task UpdateCacheInternalAsync(IEnumerable<VendorDto> vendors)
        {
            // A null list is ignored; the base class still reports success.
            if (vendors == null)
            {
                return;
            }

            // For duplicate ids, the first entry is kept. Example: the cache holds {1,2,3} and
            // {2,3,4} arrives with vendor 3 renamed; vendor 3 is updated, 1 is deleted, 4 is added
            // and 2 is left alone.
            var receivedVendors = vendors.GroupBy(vendor => vendor.Id).ToDictionary(group => group.Key, group => group.First());

            foreach (var oldVendor in _vendors.Values)
            {
                // Vendors that were not received are handled by the delete pass; unchanged ones
                // need no write.
                if (receivedVendors.TryGetValue(oldVendor.Id, out var vendor) == false || Equals(oldVendor, vendor))
                {
                    continue;
                }

                var entityVendor = vendor.ToEntity();

                // The repository is written before the cached item; if the call throws, the rest
                // of this update is skipped and the steps already done stay applied.
                await _vendorsRepository.UpdateVendorAsync(entityVendor).ConfigureAwait(false);

                oldVendor.Name = vendor.Name;
                oldVendor.EnglishName = vendor.EnglishName;
                oldVendor.Url = vendor.Url;
                oldVendor.Touches = vendor.Touches;
            }

            // Keys returns a snapshot, so removing entries inside the loop is allowed.
            var idsToRemove = _vendors.Keys.Except(receivedVendors.Keys);
            foreach (var id in idsToRemove)
            {
                await _vendorsRepository.DeleteVendorAsync(id).ConfigureAwait(false);
                _vendors.TryRemove(id, out _);
            }

            // Evaluated after the deletions, over ids that are in the incoming list but not in the
            // cache.
            var vendorsToAdd = receivedVendors.Keys.Except(_vendors.Keys);
            foreach (var id in vendorsToAdd)
            {
                var addingVendor = receivedVendors[id];

                var entityVendor = addingVendor.ToEntity();
                await _vendorsRepository.AddVendorAsync(entityVendor).ConfigureAwait(false);

                var model = addingVendor.ToModel();
                _vendors.TryAdd(id, model);
            }
        }

        /// <summary>
        /// Decides whether a received vendor needs a write; a difference in any compared field
        /// counts.
        /// </summary>
        private static bool Equals(VendorItem oldVendor, VendorDto vendor)
        {
            return oldVendor.Id == vendor.Id &&
                   oldVendor.Name.IsEquals(vendor.Name) &&
                   oldVendor.EnglishName.IsEquals(vendor.EnglishName) &&
                   oldVendor.Url.IsEquals(vendor.Url) &&
                   oldVendor.Touches == vendor.Touches;
        }

        /// <summary>
        /// Returns the dictionary's Values snapshot once the cache is ready.
        /// </summary>
        public Task<TryResult<ICollection<VendorItem>>> GetItemsAsync() =>
            WaitReadyAndGetValueAsync<ICollection<VendorItem>>(()
                => _vendors.Values);

        /// <summary>
        /// A missing id yields a failed result carrying a KeyNotFoundException instead of throwing.
        /// </summary>
        public Task<TryResult<VendorItem>> GetItemByIdAsync(int id) =>
            WaitReadyAndGetValueAsync(() => _vendors.TryGetValue(id, out var item)
                ? item
                : new KeyNotFoundException($"Not found item {id}").ToFailedTryResult<VendorItem>());
    }
}
