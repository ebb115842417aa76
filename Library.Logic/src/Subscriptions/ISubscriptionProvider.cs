/*
 * Declares subscription, purchase, tariff and drop operations. The Update methods take no
 * arguments and return plain Tasks, while the Get methods return their values wrapped in
 * TryResult. Of the three events, only OnDropsChanged carries a payload, a DropsChangedEvent.
 * BeginUpdateSubscriptionCache is the only synchronous member.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Subscriptions.Responses;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Logic.Subscriptions.Events;

namespace Library.Logic.Subscriptions
{
    public interface ISubscriptionProvider
    {
        #region Events

        event EventHandler OnSubscriptionChanged;

        event EventHandler OnPurchasesChanged;

        event EventHandler<DropsChangedEvent> OnDropsChanged;

        #endregion
        
        #region Public methods
        
        void BeginUpdateSubscriptionCache();

        Task UpdateUserInfoAsync();

        Task UpdateSubscriptionAsync();

        Task UpdatePurchasesAsync();

        Task UpdateTariffsAsync();
        
        Task<TryResult<Subscription>> GetActiveSubscriptionAsync();

        Task<TryResult<Purchase[]>> GetActivePurchasesAsync();

        Task<TryResult<int>> GetAvailableDropsAsync();

        Task<TryResult<Tariff[]>> GetTariffsAsync();

        /// <summary>
        /// Shares the Tariff[] result type with GetTariffsAsync.
        /// </summary>
        Task<TryResult<Tariff[]>> GetAvailableTariffsAsync();

        /// <summary>
        /// Returns an unwrapped tuple of nullable decimal and nullable int, so a missing value
        /// shows up as null rather than as a failed TryResult.
        /// </summary>
        Task<(decimal?, int?)> GetItemPriceWithDiscountAsync(ModelItem item);

        Task<TryResult<SubscribeUrl>> SubscribeAsync(int tariffId, int tariffTermId);

        /// <summary>
        /// Takes item ids as strings, while the drop methods below take whole ModelItem objects.
        /// </summary>
        Task<TryResult<PurchaseUrl>> PurchaseAsync(IEnumerable<string> itemIds);

        Task<TryResult<bool>> CanDropAsync();
        
        /// <summary>
        /// The three drop methods share the ModelItem and isImage parameters and return a plain
        /// Task with no result.
        /// </summary>
        Task DropItemAsync(ModelItem item, bool isImage);

        Task DropFreeItemAsync(ModelItem item, bool isImage);

        Task DropPaidItemAsync(ModelItem item, bool isImage);

        /// <summary>
        /// The only member here that takes a cancellation token; it defaults to
        /// CancellationToken.None.
        /// </summary>
        Task<TryResult<SubscribeDiscountResponse>> GetDiscountAsync(CancellationToken cancellationToken = default);

        #endregion
    }
}
