/*
 * Narrows a sequence of model items to the ones that belong in an application mode. The mode is
 * the explicit argument when given, otherwise the provider's current mode. Each branch returns a
 * deferred LINQ query over the input, so filtering happens when the caller enumerates it. The
 * MyItems branch is the only one that awaits, because it first fetches the user's active purchases
 * from the subscription provider.
 */
using Library.Domain.Models;
using Library.Logic.ApplicationMode;
using Library.Logic.Subscriptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Logic.ItemsApplicationModeApplyer
{
    public class ItemsApplicationModeApplyer :
        IItemsApplicationModeApplyer
    {
        private readonly IApplicationModeProvider _applicationModeProvider;
        private readonly ISubscriptionProvider _subscriptionProvider;

        public ItemsApplicationModeApplyer(
            ISubscriptionProvider subscriptionProvider,
            IApplicationModeProvider applicationModeProvider)
        {
            _subscriptionProvider = subscriptionProvider;
            _applicationModeProvider = applicationModeProvider;
        }

        public async Task<IEnumerable<ModelItem>> ApplyApplicationModeAsync(
            IEnumerable<ModelItem> items, 
            ApplicationModeType? applicationMode = null)
        {
            // Passing a mode lets a caller evaluate a mode other than the current one without
            // switching the provider.
            var mode = applicationMode ?? _applicationModeProvider.ApplicationMode;

            switch (mode)
            {
                case ApplicationModeType.Mode2D:
                    // 2D mode keeps active items that are not under moderation and are stencils,
                    // sprites, or brushes with at least one additional image. They must also be
                    // free: a null price counts as free, because the lifted comparison with zero
                    // is false.
                    return items
                        .Where(c => c.IsActive && !c.IsOnModeration)
                        .Where(c =>
                            c.Type == ItemType.Stencil || 
                            c.Type == ItemType.Sprite ||
                            (c.Type == ItemType.Brush && c.AdditionalImages?.Any() == true))
                        .Where(c => !(c.Price > decimal.Zero));
                case ApplicationModeType.Mode3D:
                    // 3D mode applies only the active and not-in-moderation check, with no type or
                    // price restriction.
                    return items
                        .Where(c => c.IsActive && !c.IsOnModeration);
                case ApplicationModeType.MyItems:
                    var activePurchases = await _subscriptionProvider
                        .GetActivePurchasesAsync()
                        .ConfigureAwait(false);

                    // If the purchase lookup fails, the mode falls back to owned items only rather
                    // than failing the whole call.
                    if (activePurchases.IsFaulted)
                    {
                        return items.Where(c => c.IsOwned);
                    }

                    // An item qualifies if it is owned or its Id matches the ItemId of any active
                    // purchase; the purchase list is searched again for every item.
                    return items
                        .Where(c =>
                            c.IsOwned ||
                            activePurchases.Value.Any(purchase => 
                                purchase.ItemId == c.Id)
                        );
                case ApplicationModeType.Moderation:
                    // Moderation mode keeps items under moderation, whether they are active or
                    // not.
                    return items.Where(c => c.IsOnModeration);
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(applicationMode), 
                        applicationMode, 
                        string.Empty);
            }
        }
    }
}
