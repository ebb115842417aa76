using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Base;
using Library.Api.Items;
using Library.Api.Purchases;
using Library.Api.Subscriptions;
using Library.Api.Subscriptions.Responses;
using Library.Data.Extensions;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Subscriptions.Events;
using Library.Logic.Users;
using Library.Logic.Users.Models;

namespace Library.Logic.Subscriptions
{
    /// <summary>
    /// The subscription, purchases and tariffs of the user of the settings' token, kept after the first
    /// request; drops and payments go to the server, which answers what is paid.
    /// </summary>
    public class SubscriptionProvider : ISubscriptionProvider
    {
        private readonly ISubscriptionsApi _subscriptionsApi;
        private readonly IPurchasesApi _purchasesApi;
        private readonly IItemsApi _itemsApi;
        private readonly IUserProvider _userProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        private UserInfo _userInfo;
        private Subscription _subscription;
        private Purchase[] _purchases;
        private Tariff[] _tariffs;

        public SubscriptionProvider(ISubscriptionsApi subscriptionsApi, IPurchasesApi purchasesApi, IItemsApi itemsApi,
            IUserProvider userProvider, IRegistrySettingsProvider registrySettingsProvider)
        {
            _subscriptionsApi = subscriptionsApi;
            _purchasesApi = purchasesApi;
            _itemsApi = itemsApi;
            _userProvider = userProvider;
            _registrySettingsProvider = registrySettingsProvider;
        }

        public event EventHandler OnSubscriptionChanged;
        public event EventHandler OnPurchasesChanged;
        public event EventHandler<DropsChangedEvent> OnDropsChanged;

        public void BeginUpdateSubscriptionCache()
        {
            Task.Run(async () =>
            {
                await UpdateUserInfoAsync().ConfigureAwait(false);
                await UpdateSubscriptionAsync().ConfigureAwait(false);
                await UpdatePurchasesAsync().ConfigureAwait(false);
                await UpdateTariffsAsync().ConfigureAwait(false);
            }).FireAndForgetSafeAsync();
        }

        public async Task UpdateUserInfoAsync()
        {
            var userInfo = await _userProvider.GetUserInfoAsync().ConfigureAwait(false);
            _userInfo = userInfo.IsFaulted ? null : userInfo.Value;
        }

        public async Task UpdateSubscriptionAsync() => await FetchSubscriptionAsync().ConfigureAwait(false);

        public async Task UpdatePurchasesAsync() => await FetchPurchasesAsync().ConfigureAwait(false);

        public async Task UpdateTariffsAsync() => await FetchTariffsAsync().ConfigureAwait(false);

        public async Task<TryResult<Subscription>> GetActiveSubscriptionAsync() =>
            _subscription ?? await FetchSubscriptionAsync().ConfigureAwait(false);

        public async Task<TryResult<Purchase[]>> GetActivePurchasesAsync() =>
            _purchases ?? await FetchPurchasesAsync().ConfigureAwait(false);

        /// <summary>
        /// The drops of the subscription's period less the used ones.
        /// </summary>
        public async Task<TryResult<int>> GetAvailableDropsAsync()
        {
            var subscription = await GetActiveSubscriptionAsync().ConfigureAwait(false);
            return subscription.ChangePayload(AvailableDrops);
        }

        public async Task<TryResult<Tariff[]>> GetTariffsAsync() =>
            _tariffs ?? await FetchTariffsAsync().ConfigureAwait(false);

        /// <summary>
        /// The tariffs a user can subscribe to: all but the initial ones.
        /// </summary>
        public async Task<TryResult<Tariff[]>> GetAvailableTariffsAsync()
        {
            var tariffs = await GetTariffsAsync().ConfigureAwait(false);
            return tariffs.ChangePayload(all => all.Where(tariff => !tariff.IsInitial).ToArray());
        }

        /// <summary>
        /// The price less the discount of the subscription's tariff for the band the price is in, and
        /// the discount in percent; the price as it is when no band fits.
        /// </summary>
        public async Task<(decimal?, int?)> GetItemPriceWithDiscountAsync(ModelItem item)
        {
            if (!(item.Price > 0))
            {
                return (item.Price, null);
            }

            var subscription = await GetActiveSubscriptionAsync().ConfigureAwait(false);
            var discount = subscription.IsFaulted
                ? null
                : subscription.Value.Tariff?.ItemDiscounts?.FirstOrDefault(band => band.PriceBeginRange <= item.Price && item.Price <= band.PriceEndRange);

            return discount == null
                ? (item.Price, null)
                : (item.Price * (100 - discount.Discount) / 100, (int)discount.Discount);
        }

        public async Task<TryResult<SubscribeUrl>> SubscribeAsync(int tariffId, int tariffTermId)
        {
            var response = await RequestAsync(token => _subscriptionsApi.SubscribeAsync(token, tariffId, tariffTermId)).ConfigureAwait(false);
            if (!response.IsFaulted && response.Value.Paid)
            {
                await UpdateSubscriptionAsync().ConfigureAwait(false);
            }

            return response.ChangePayload(result => new SubscribeUrl { Paid = result.Paid, IsFirst = result.IsFirst, ReturnUrl = result.ReturnUrl });
        }

        public async Task<TryResult<PurchaseUrl>> PurchaseAsync(IEnumerable<string> itemIds)
        {
            var response = await RequestAsync(token => _purchasesApi.PurchaseAsync(token, itemIds)).ConfigureAwait(false);
            if (!response.IsFaulted && response.Value.Paid)
            {
                await UpdatePurchasesAsync().ConfigureAwait(false);
            }

            return response.ChangePayload(result => new PurchaseUrl { Paid = result.Paid, ReturnUrl = result.ReturnUrl });
        }

        public async Task<TryResult<bool>> CanDropAsync()
        {
            var availableDrops = await GetAvailableDropsAsync().ConfigureAwait(false);
            return availableDrops.ChangePayload(drops => drops > 0);
        }

        public Task DropItemAsync(ModelItem item, bool isImage) =>
            DropAsync(token => _itemsApi.PostDropItemAsync(item.Id, token));

        public Task DropFreeItemAsync(ModelItem item, bool isImage) =>
            DropAsync(token => _itemsApi.PostDropFreeItemAsync(item.Id, token));

        public Task DropPaidItemAsync(ModelItem item, bool isImage) =>
            DropAsync(token => _itemsApi.PostDropPaidItemAsync(item.Id, token));

        public Task<TryResult<SubscribeDiscountResponse>> GetDiscountAsync(CancellationToken cancellationToken = default) =>
            RequestAsync(token => _subscriptionsApi.GetDiscountAsync(token, cancellationToken));

        /// <summary>
        /// A drop the server refuses is thrown; a counted one updates the subscription.
        /// </summary>
        private async Task DropAsync(Func<string, Task<Response<SubscriptionResponse>>> drop)
        {
            var response = await RequestAsync(drop).ConfigureAwait(false);
            if (response.IsFaulted)
            {
                throw response.Exception;
            }

            SetSubscription(response.Value.ToModel(_userInfo?.HasMarathonGroups));
        }

        private async Task<TryResult<Subscription>> FetchSubscriptionAsync()
        {
            var response = await RequestAsync(token => _subscriptionsApi.GetActiveSubscriptionAsync(token)).ConfigureAwait(false);
            if (response.IsFaulted)
            {
                return response.ChangePayload();
            }

            var subscription = response.Value.ToModel(_userInfo?.HasMarathonGroups);
            SetSubscription(subscription);
            return subscription;
        }

        private void SetSubscription(Subscription subscription)
        {
            _subscription = subscription;
            OnSubscriptionChanged?.Invoke(this, EventArgs.Empty);
            OnDropsChanged?.Invoke(this, new DropsChangedEvent(subscription.Used, AvailableDrops(subscription), subscription.DailyDrops ?? subscription.TotalDrops ?? 0));
        }

        private async Task<TryResult<Purchase[]>> FetchPurchasesAsync()
        {
            var response = await RequestAsync(token => _purchasesApi.GetActivePurchasesAsync(token)).ConfigureAwait(false);
            if (response.IsFaulted)
            {
                return response.ChangePayload();
            }

            _purchases = response.Value.Select(purchase => purchase.ToModel()).ToArray();
            OnPurchasesChanged?.Invoke(this, EventArgs.Empty);
            return _purchases;
        }

        private async Task<TryResult<Tariff[]>> FetchTariffsAsync()
        {
            var response = await RequestAsync(_ => _subscriptionsApi.GetTariffsAsync()).ConfigureAwait(false);
            if (response.IsFaulted)
            {
                return response.ChangePayload();
            }

            _tariffs = response.Value.Select(tariff => tariff.ToModel()).ToArray();
            return _tariffs;
        }

        private static int AvailableDrops(Subscription subscription) =>
            Math.Max(0, (subscription.DailyDrops ?? subscription.TotalDrops ?? 0) - subscription.Used);

        /// <summary>
        /// Calls the API with the settings' token; an error answer or an exception is a failure.
        /// </summary>
        private async Task<TryResult<TResult>> RequestAsync<TResult>(Func<string, Task<Response<TResult>>> request)
        {
            try
            {
                var response = await request(_registrySettingsProvider.Token).ConfigureAwait(false);
                return response.Status == ResponseStatus.Error || !response.Error.IsNullOrEmpty()
                    ? new InvalidOperationException($"Subscription request error: {response.Error}").ToFailedTryResult()
                    : response.Result;
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
