/*
 * Applies the current filter selections to a sequence of model items, optionally after narrowing
 * it to the current application mode. Each enabled filter wraps the sequence in another Where, so
 * active filters combine with AND. The result is a deferred query. Which filters apply is decided
 * when ApplyFiltersAsync runs, but values read inside the lambdas, such as the grade, author,
 * known vendors and triangle range, are read from the filter objects when the result is
 * enumerated. The only awaited calls are the optional mode step and the purchase lookup.
 */
using Library.Domain.Models;
using Library.Infrastructure.Extensions;
using Library.Logic.Filters;
using Library.Logic.ItemsApplicationModeApplyer;
using Library.Logic.Subscriptions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Logic.ItemsFilterApplyer
{
    public class ItemsFilterApplyer :
        IItemsFilterApplyer
    {
        private readonly IFilterByPro _filterByPro;
        private readonly IFilterByPaid _filterByPaid;
        private readonly IFilterByFree _filterByFree;
        private readonly IFilterByGrade _filterByGrade;
        private readonly IFilterByAuthor _filterByAuthor;
        private readonly IFilterAddRejected _filterAddRejected;
        private readonly IFilterByPurchased _filterByPurchased;
        private readonly IFilterByDownloaded _filterByDownloaded;
        private readonly IFilterByHasWebsite _filterByHasWebsite;
        private readonly IFilterByVendorKnown _filterByVendorKnown;
        private readonly ISubscriptionProvider _subscriptionProvider;
        private readonly IFilterByTrianglesNumber _filterByTrianglesNumber;
        private readonly IItemsApplicationModeApplyer _itemsApplicationModeApplyer;

        public ItemsFilterApplyer(
            IFilterByPro filterByPro,
            IFilterByPaid filterByPaid,
            IFilterByFree filterByFree,
            IFilterByGrade filterByGrade,
            IFilterByAuthor filterByAuthor,
            IFilterAddRejected filterAddRejected,
            IFilterByPurchased filterByPurchased,
            IFilterByDownloaded filterByDownloaded,
            IFilterByHasWebsite filterByHasWebsite,
            IFilterByVendorKnown filterByVendorKnown,
            ISubscriptionProvider subscriptionProvider,
            IFilterByTrianglesNumber filterByTrianglesNumber,
            IItemsApplicationModeApplyer itemsApplicationModeApplyer)
        {
            _filterByPro = filterByPro;
            _filterByPaid = filterByPaid;
            _filterByFree = filterByFree;
            _filterByGrade = filterByGrade;
            _filterByAuthor = filterByAuthor;
            _filterAddRejected = filterAddRejected;
            _filterByPurchased = filterByPurchased;
            _filterByDownloaded = filterByDownloaded;
            _filterByHasWebsite = filterByHasWebsite;
            _filterByVendorKnown = filterByVendorKnown;
            _subscriptionProvider = subscriptionProvider;
            _filterByTrianglesNumber = filterByTrianglesNumber;
            _itemsApplicationModeApplyer = itemsApplicationModeApplyer;
        }

        public async Task<IEnumerable<ModelItem>> ApplyFiltersAsync(
            IEnumerable<ModelItem> items,
            bool isApplyCurrentApplicationMode)
        {
            // The mode step goes first, so the filters below only ever narrow the set that mode
            // allows.
            if (isApplyCurrentApplicationMode)
            {
                items = await _itemsApplicationModeApplyer
                    .ApplyApplicationModeAsync(items)
                    .ConfigureAwait(false);
            }

            if (_filterByPro.IsFilterApplied)
            {
                // Pro means unpriced (null or zero) and professional; with the Free filter also
                // on, both conditions exclude each other and the result is empty.
                items = items.Where(c => !(c.Price > decimal.Zero) && c.IsProfessional);
            }

            if (_filterByPaid.IsFilterApplied)
            {
                // A null price becomes 0 here, so unpriced items never pass as paid.
                items = items.Where(c => c.Price.GetValueOrDefault() > 0);
            }

            if (_filterByFree.IsFilterApplied)
            {
                // Free means unpriced and not professional, which keeps it disjoint from Pro.
                items = items.Where(c => 
                    !(c.Price > decimal.Zero) && !c.IsProfessional);
            }

            if (_filterByGrade.IsFilterApplied)
            {
                items = items.Where(c => c.Grade == _filterByGrade.OnlyGradeEquals);
            }

            if (_filterByAuthor.IsFilterApplied)
            {
                items = items.Where(c => c.CreatedBy.IsEqualsIgnoreCase(_filterByAuthor.AuthorId));
            }

            // This filter works inverted: while add-rejected is not applied, items that are both
            // inactive and under moderation are dropped; turning it on lets them through.
            if (!_filterAddRejected.IsFilterApplied)
            {
                items = items.Where(c => c.IsActive || !c.IsOnModeration);
            }

            if (_filterByPurchased.IsFilterApplied)
            {
                var purchases = await _subscriptionProvider
                    .GetActivePurchasesAsync()
                    .ConfigureAwait(false);

                // If fetching purchases fails, the purchased filter is skipped and the items stay
                // un-narrowed instead of coming back empty.
                if (!purchases.IsFaulted)
                {
                    items = items.Where(c => purchases.Value.Any(purchase => 
                        purchase.ItemId == c.Id));
                }
            }

            if (_filterByDownloaded.IsFilterApplied)
            {
                items = items.Where(c => c.State == ItemState.Cached);
            }

            if (_filterByHasWebsite.IsFilterApplied)
            {
                // An item with no vendor passes a null URL to IsSignificant.
                items = items.Where(c => (c.Vendor?.Url).IsSignificant());
            }

            if (_filterByVendorKnown.IsFilterApplied)
            {
                // Items with no vendor are checked with a null vendor id.
                items = items.Where(c => _filterByVendorKnown.IsVendorIdKnown(c.Vendor?.Id));
            }

            // Both ends are inclusive and optional; for example, begin 100 and end 500 keep items
            // with 100 through 500 triangles, and with only begin set there is no upper limit.
            if (_filterByTrianglesNumber.IsFilterApplied)
            {
                if (_filterByTrianglesNumber.BeginRange.HasValue)
                {
                    items = items.Where(c => 
                        c.TrianglesNumber >= _filterByTrianglesNumber.BeginRange.Value);
                }

                if (_filterByTrianglesNumber.EndRange.HasValue)
                {
                    items = items.Where(c => 
                        c.TrianglesNumber <= _filterByTrianglesNumber.EndRange.Value);
                }
            }

            return items;
        }
    }
}
