/*
 * Refreshes the local vendor, category, item and collection caches from remote services and
 * reports loading state and progress to listeners. The three update entry points each hold one
 * async lock, so only one load runs at a time, and each raises IsLoadingChanged on entry and exit.
 * Each entry point first sets a step budget with SetMaxStep. Fetches and cache writes then push
 * LoadingStep toward that budget through IncrementStep. For the full and owned-item loads, loading
 * is switched off after a short delay that the next such load cancels. UpdateAllAsync skips the
 * item download when stored registry markers show nothing changed, and stores new markers only
 * when every stage succeeds.
 */
#nullable enable

using Library.Data.Database;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Data.Providers.UserGroups;
using Library.Data.Providers.Vendors;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.ItemVersionHandler;
using Library.Logic.RegistrySettingsProvider;
using Library.Services.Categories;
using Library.Services.Collections;
using Library.Services.Items;
using Library.Services.Vendors;

using Nito.AsyncEx;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.UpdateProviders
{
    public partial class UpdateProvidersService : IUpdateProvidersService
    {
        /// <summary>
        /// Delay before a finished full or owned-item load reports IsLoading false; a load starting
        /// within this window cancels the report, so back-to-back loads stay marked as loading.
        /// </summary>
        private const int LoadingSetDelayInMilliseconds = 100;
        /// <summary>
        /// Steps added on each side of a cache write in UpdateAsync, so one write counts 10 steps
        /// in total.
        /// </summary>
        private const int IncrementStepOnUpdate = 5;
        private const int IncrementStepOnGetItemsPart = 4;
        /// <summary>
        /// Number of item local-file checks counted as one progress step.
        /// </summary>
        private const int CheckItemLocalFilesInOneStep = 1000;

        private readonly IDatabase _database;
        private readonly IItemsService _itemsService;
        private readonly IItemsProvider _itemsProvider;
        private readonly IVendorsService _vendorsService;
        private readonly IVendorsProvider _vendorsProvider;
        private readonly ICategoriesService _categoriesService;
        private readonly ICategoriesProvider _categoriesProvider;
        private readonly ICollectionsService _collectionsService;
        private readonly IUserGroupsProvider _userGroupsProvider;
        private readonly IItemVersionHandler _itemVersionHandler;
        private readonly ICollectionsProvider _collectionsProvider;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        /// <summary>
        /// Serializes the three update entry points; DeleteItemAsync and InitializeAllAsync do not
        /// take it.
        /// </summary>
        private readonly AsyncLock _loadingLock = new AsyncLock();
        /// <summary>
        /// Set means idle. A new AsyncManualResetEvent starts unset, so IsLoading is true and
        /// WaitLoadingAsync blocks until the first load ends; IsAnyLoadingStarted tells that state
        /// apart from a real load.
        /// </summary>
        private readonly AsyncManualResetEvent _loading = new AsyncManualResetEvent();
        private readonly object _stepLock = new object();
        /// <summary>
        /// Null until the first full or owned-item load. Each such load replaces it under the lock,
        /// and cancelling it drops the previous load's pending delayed SetLoading(false).
        /// </summary>
        private CancellationTokenSource _loadingSetTokenSource = default!;

        public bool IsLoading => !_loading.IsSet;
        public int? LoadingStep { get; private set; }
        public int? LoadingMaxStep { get; private set; }
        public bool IsAnyLoadingEnded { get; private set; }
        public bool IsAnyLoadingStarted { get; private set; }

        public event EventHandler<IsLoadingEventArgs>? IsLoadingChanged;
        public event EventHandler<IsLoadingStepEventArgs>? IsLoadingStepChanged;

        public UpdateProvidersService(
            IDatabase database,
            IItemsService itemsService,
            IItemsProvider itemsProvider,
            IVendorsService vendorsService,
            IVendorsProvider vendorsProvider,
            ICategoriesService categoriesService,
            ICategoriesProvider categoriesProvider,
            ICollectionsService collectionsService,
            IUserGroupsProvider userGroupsProvider,
            IItemVersionHandler itemVersionHandler,
            ICollectionsProvider collectionsProvider,
            IRegistrySettingsProvider registrySettingsProvider)
        {
            _database = database;
            _itemsService = itemsService;
            _itemsProvider = itemsProvider;
            _vendorsService = vendorsService;
            _vendorsProvider = vendorsProvider;
            _categoriesService = categoriesService;
            _categoriesProvider = categoriesProvider;
            _collectionsService = collectionsService;
            _userGroupsProvider = userGroupsProvider;
            _itemVersionHandler = itemVersionHandler;
            _collectionsProvider = collectionsProvider;
            _registrySettingsProvider = registrySettingsProvider;
        }

        public Task WaitLoadingAsync() => _loading.WaitAsync();

        /// <summary>
        /// Initializes the four caches one after another in a fixed order. Every call runs even if
        /// an earlier one failed, and the first failed result, or success, is returned.
        /// </summary>
        public async Task<TryResult> InitializeAllAsync()
        {
            var initializeVendorsResult = await _vendorsProvider.InitializeCacheAsync().ConfigureAwait(false);
            var initializeCategoriesResult = await _categoriesProvider.InitializeCacheAsync().ConfigureAwait(false);
            var initializeItemsResult = await _itemsProvider.InitializeCacheAsync().ConfigureAwait(false);
            var initializeCollectionsResult = await _collectionsProvider.InitializeCacheAsync().ConfigureAwait(false);

            return new[] { initializeVendorsResult, initializeCategoriesResult, initializeItemsResult, initializeCollectionsResult }.GetFirstFailedOrSuccess();
        }

        /// <summary>
        /// Full refresh. Item info and user groups are awaited first because they decide whether
        /// items are downloaded at all, while the vendor and category fetches start at once and run
        /// alongside. Any faulted fetch returns early, but the finally block still schedules the
        /// end of loading.
        /// </summary>
        public async Task<TryResult> UpdateAllAsync(string email, string token, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            using (await _loadingLock.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                // Cancels the previous load's delayed SetLoading(false), so it cannot mark this
                // new load as finished.
                _loadingSetTokenSource?.Cancel();
                _loadingSetTokenSource = new CancellationTokenSource();
                try
                {
                    SetLoading(true);

                    var getInfoTask = _itemsService.GetInfoAsync(token, cancellationToken: cancellationToken);
                    // When IsSignificant is false for the token, the group lookup is replaced by
                    // an empty success result, so joinedGroups becomes an empty string.
                    var getGroupsTask = token.IsSignificant()
                        ? _userGroupsProvider.GetGroupsAsync(token, cancellationToken)
                        : Task.FromResult(Array.Empty<UserGroup>().ToTryResult());

                    var getVendorsTask = _vendorsService.GetAsync(token, cancellationToken);
                    var getCategoriesTask = _categoriesService.GetAsync(token, cancellationToken: cancellationToken);

                    var infoResult = await getInfoTask.ConfigureAwait(false);
                    if (infoResult.IsFaulted) return infoResult.ChangePayload();

                    var groupsResult = await getGroupsTask.ConfigureAwait(false);
                    if (groupsResult.IsFaulted) return groupsResult.ChangePayload();

                    // Names are joined in the order the provider returns them, so the same groups
                    // in another order count as a group change in IsNeedUpdateItemsAsync.
                    var joinedGroups = string.Join(",", groupsResult.Value.Select(g => g.Name));

                    var isNeedUpdateItemsResult = await IsNeedUpdateItemsAsync(email, infoResult.Value, joinedGroups).ConfigureAwait(false);
                    if (isNeedUpdateItemsResult.IsFaulted) return isNeedUpdateItemsResult.ChangePayload();

                    // Step budget: 4 per item part, 10 for the item write, 30 fixed, plus one step
                    // per 1000 items to check. Example: with 3 parts, TotalCount 2500, a recreated
                    // database and no earlier finished load, this is 12 + 10 + 30 + 3 = 55; with
                    // no item update needed it is 30.
                    SetMaxStep(
                        (isNeedUpdateItemsResult.Value ? infoResult.Value.PartsCount : 0) * IncrementStepOnGetItemsPart +
                        (isNeedUpdateItemsResult.Value ? 2 : 0) * IncrementStepOnUpdate +
                        10 + 10 + 10 +
                        (int)Math.Ceiling((isNeedUpdateItemsResult.Value && _database.IsDataBaseRecreated && !IsAnyLoadingEnded ? infoResult.Value.TotalCount : 0) / (double)CheckItemLocalFilesInOneStep));

                    // Started here so the collections fetch overlaps the vendor, category and item
                    // work; it is awaited only after items are done.
                    var getCollectionsTask = token.IsSignificant()
                        ? _collectionsService.GetCollectionsAsync(token, cancellationToken)
                        : Task.FromResult(Array.Empty<CollectionDto>().ToTryResult());

                    await Task.WhenAll(getVendorsTask, getCategoriesTask).ConfigureAwait(false);

                    if (getVendorsTask.Result.IsFaulted) return getVendorsTask.Result.ChangePayload();
                    if (getCategoriesTask.Result.IsFaulted) return getCategoriesTask.Result.ChangePayload();

                    var results = new List<TryResult>();
                    // Vendors and categories are written concurrently. Their results are collected
                    // instead of checked, so a failed write does not stop the item and collection
                    // updates, and the failure is reported at the end.
                    results.AddRange(await Task.WhenAll(
                        UpdateVendorsAsync(getVendorsTask.Result.Value, cancellationToken),
                        UpdateCategoriesAsync(getCategoriesTask.Result.Value, cancellationToken)).ConfigureAwait(false));

                    if (isNeedUpdateItemsResult.Value)
                    {
                        var getItemsTask = GetUpdateItemsTaskAsync(infoResult.Value.PartsCount, null, token, cancellationToken);
                        // Result blocks until every part request has finished. Any faulted part
                        // returns its failure before the cache is touched, so items are replaced
                        // only from a complete download.
                        var updateItemsFirstFailedOrSuccess = getItemsTask.Result.GetFirstFailedOrSuccess();
                        if (updateItemsFirstFailedOrSuccess.IsFaulted) return updateItemsFirstFailedOrSuccess.ChangePayload();

                        // Full update: the flattened parts go to UpdateCacheAsync, not the partial
                        // variant.
                        results.Add(await UpdateItemsAsync(getItemsTask.Result.SelectMany(result => result.Value), false, cancellationToken).ConfigureAwait(false));

                        // The local-file scan runs only on the first load to finish since the
                        // database was recreated; IsAnyLoadingEnded becomes true after a
                        // successful load and stops later scans.
                        if (_database.IsDataBaseRecreated && !IsAnyLoadingEnded)
                        {
                            var itemsResult = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);
                            if (itemsResult.IsFaulted) return itemsResult.ChangePayload();

                            var index = 0;
                            foreach (var item in itemsResult.Value)
                            {
                                await _itemsProvider.CheckItemLocalFilesAsync(item, false).ConfigureAwait(false);
                                // Counts one step at indexes 0, 1000, 2000 and so on; 2500 items
                                // give 3 steps, which matches the Math.Ceiling term in the budget.
                                if (index++ % CheckItemLocalFilesInOneStep == 0) IncrementStep(1);
                            }
                        }

                        // Runs after the item cache has been rewritten, so it works on the
                        // refreshed items.
                        await _itemVersionHandler.UpdateItemsAsync().ConfigureAwait(false);
                    }

                    var getCollectionsResult = await getCollectionsTask.ConfigureAwait(false);
                    if (getCollectionsResult.IsFaulted) return getCollectionsResult.ChangePayload();

                    results.Add(await UpdateCollectionsAsync(getCollectionsResult.Value, cancellationToken).ConfigureAwait(false));

                    var firstFailedOrSuccess = results.GetFirstFailedOrSuccess();
                    if (firstFailedOrSuccess.IsFaulted) return firstFailedOrSuccess;

                    // The markers are written only after every stage succeeded. A failed run keeps
                    // the old values, so IsNeedUpdateItemsAsync requests items again next time.
                    _registrySettingsProvider.LastItemsUpdate = infoResult.Value.LastUpdateAt;
                    _registrySettingsProvider.LastUserEmail = email;
                    _registrySettingsProvider.LastUserGroups = joinedGroups;
                    IsAnyLoadingEnded = true;
                    return TryResult.Success;
                }
                catch (Exception error)
                {
                    return error.ToFailedTryResult();
                }
                finally
                {
                    // Read while the lock is held, so this is the token created for this load, and
                    // a later load can cancel the delayed end.
                    var localCancellationToken = _loadingSetTokenSource.Token;
#pragma warning disable VSTHRD110
                    Task
                        .Delay(LoadingSetDelayInMilliseconds, localCancellationToken)
                        .ContinueWith(_ => SetLoading(false), localCancellationToken)
                        .FireAndForgetSafeAsync();
#pragma warning restore VSTHRD110
                }
            }
        }

        /// <summary>
        /// Refreshes vendors, categories and the user's owned items, without the change checks or
        /// the marker writes of UpdateAllAsync. Items are merged through the partial cache update
        /// instead of replacing the cache.
        /// </summary>
        public async Task<TryResult> UpdateOwnedItemsAsync(string token, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            using (await _loadingLock.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                _loadingSetTokenSource?.Cancel();
                _loadingSetTokenSource = new CancellationTokenSource();
                try
                {
                    SetLoading(true);

                    const int totalMaxStep =
                        10 + 10 + 10;

                    SetMaxStep(totalMaxStep);

                    var getVendorsTask = _vendorsService.GetAsync(token, cancellationToken);
                    var getCategoriesTask = _categoriesService.GetAsync(token, cancellationToken: cancellationToken);
                    // Starts alongside the vendor and category fetches, but is awaited only after
                    // those two caches have been written.
                    var getItemsTask = _itemsService.GetOwnedAsync(token, cancellationToken: cancellationToken);

                    await Task.WhenAll(getVendorsTask, getCategoriesTask).ConfigureAwait(false);

                    if (getVendorsTask.Result.IsFaulted) return getVendorsTask.Result.ChangePayload();
                    if (getCategoriesTask.Result.IsFaulted) return getCategoriesTask.Result.ChangePayload();

                    var results = new List<TryResult>();
                    results.AddRange(await Task.WhenAll(
                        UpdateVendorsAsync(getVendorsTask.Result.Value, cancellationToken),
                        UpdateCategoriesAsync(getCategoriesTask.Result.Value, cancellationToken)).ConfigureAwait(false));

                    var getItemsResult = await getItemsTask.ConfigureAwait(false);
                    if (getItemsResult.IsFaulted) return getItemsResult.ChangePayload();

                    results.Add(await UpdateItemsAsync(getItemsResult.Value, true, cancellationToken).ConfigureAwait(false));

                    await _itemVersionHandler.UpdateItemsAsync().ConfigureAwait(false);

                    var firstFailedOrSuccess = results.GetFirstFailedOrSuccess();
                    if (firstFailedOrSuccess.IsFaulted) return firstFailedOrSuccess;

                    IsAnyLoadingEnded = true;
                    return TryResult.Success;
                }
                catch (Exception error)
                {
                    return error.ToFailedTryResult();
                }
                finally
                {
                    var localCancellationToken = _loadingSetTokenSource.Token;
#pragma warning disable VSTHRD110
                    Task
                        .Delay(LoadingSetDelayInMilliseconds, localCancellationToken)
                        .ContinueWith(_ => SetLoading(false), localCancellationToken)
                        .FireAndForgetSafeAsync();
#pragma warning restore VSTHRD110
                }
            }
        }

        public async Task<TryResult> UpdateCollectionsAsync(string token, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Unlike the other two entry points, this one leaves _loadingSetTokenSource alone and
            // switches loading off immediately in finally.
            using (await _loadingLock.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                try
                {
                    SetLoading(true);

                    // The two increments of UpdateAsync.
                    SetMaxStep(2 * IncrementStepOnUpdate);

                    var getCollectionsResult = await _collectionsService.GetCollectionsAsync(token, cancellationToken).ConfigureAwait(false);
                    if (getCollectionsResult.IsFaulted) return getCollectionsResult.ChangePayload();

                    return await UpdateCollectionsAsync(getCollectionsResult.Value, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception error)
                {
                    return error.ToFailedTryResult();
                }
                finally
                {
                    SetLoading(false);
                }
            }
        }

        /// <summary>
        /// Deletes an item remotely first, then removes it from the collection cache and the item
        /// caches; any faulted step returns at once, so the local caches are touched only after the
        /// service call succeeded. This method takes no loading lock.
        /// </summary>
        public async Task<TryResult> DeleteItemAsync(ModelItem item, string? token, CancellationToken cancellationToken = default)
        {
            var deleteItemResult = await _itemsService.DeleteItemAsync(item.Id, token, cancellationToken).ConfigureAwait(false);
            if (deleteItemResult.IsFaulted) return deleteItemResult.ChangePayload();

            var deleteCollectionDeleteResult = await _collectionsProvider.DeletePartialCacheAsync(item.Id).ConfigureAwait(false);
            if (deleteCollectionDeleteResult.IsFaulted) return deleteCollectionDeleteResult.ChangePayload();

            // Its result is not checked; only the two DeletePartialCacheAsync results can end the
            // method early.
            await _itemsProvider.ClearItemCacheAsync(item).ConfigureAwait(false);

            var itemDeleteResult = await _itemsProvider.DeletePartialCacheAsync(item.Id).ConfigureAwait(false);
            if (itemDeleteResult.IsFaulted) return itemDeleteResult.ChangePayload();

            return TryResult.Success;
        }

        /// <summary>
        /// Every change of loading state clears both step values, so a new load starts with no
        /// progress until SetMaxStep runs.
        /// </summary>
        private void SetLoading(bool isLoading)
        {
            if (isLoading) _loading.Reset();
            else _loading.Set();

            LoadingStep = null;
            LoadingMaxStep = null;
            IsAnyLoadingStarted = true;
            IsLoadingChanged?.Invoke(this, new IsLoadingEventArgs(isLoading));
        }

        /// <summary>
        /// Restarts progress at 0 out of the new budget; step changes made before this call are
        /// discarded.
        /// </summary>
        private void SetMaxStep(int loadingMaxStep)
        {
            LoadingStep = 0;
            LoadingMaxStep = loadingMaxStep;
            IsLoadingStepChanged?.Invoke(this, new IsLoadingStepEventArgs(LoadingStep, LoadingMaxStep));
        }

        private void IncrementStep(int value)
        {
            // Parts and updates run in parallel, so the increments are serialized.
            lock (_stepLock)
            {
                // While LoadingStep is null (after SetLoading and before SetMaxStep), adding to it
                // leaves it null. The event below is raised outside the lock, so its arguments may
                // already include a concurrent increment.
                LoadingStep += value;
            }

            IsLoadingStepChanged?.Invoke(this, new IsLoadingStepEventArgs(LoadingStep, LoadingMaxStep));
        }

        /// <summary>
        /// The checks run from cheapest to costliest and the first mismatch wins; only when the
        /// update time, email and groups all match is the item cache read to compare its count.
        /// </summary>
        private async Task<TryResult<bool>> IsNeedUpdateItemsAsync(string email, InfoDto info, string joinedGroups)
        {
            if (!_registrySettingsProvider.LastItemsUpdate.EqualsWithoutMillisecond(info.LastUpdateAt)) // По обновлении данных
                return true;

            // A stored null email fails the comparison through != true and forces an update; the
            // same holds for stored groups below.
            if (_registrySettingsProvider.LastUserEmail?.Equals(email, StringComparison.OrdinalIgnoreCase) != true) // По смене пользователя
                return true;

            if (_registrySettingsProvider.LastUserGroups?.Equals(joinedGroups, StringComparison.OrdinalIgnoreCase) != true) // По смене групп пользователя
                return true;

            var itemsResult = await _itemsProvider.GetItemsAsync().ConfigureAwait(false);
            if (itemsResult.IsFaulted) return itemsResult.ChangePayload();

            // Also catches a cache that lost or gained items while the server's update time stayed
            // the same.
            if (itemsResult.Value.Count != info.TotalCount) // По обновлении количества элементов
                return true;

            return false;
        }

        /// <summary>
        /// Downloads pages 0 to itemParts - 1 through WaitAllByPartsAsync. Each finished page adds
        /// 4 steps, and the returned array holds one result per page.
        /// </summary>
        private Task<TryResult<IReadOnlyCollection<ItemDto>>[]> GetUpdateItemsTaskAsync(
            int itemParts,
            int? categoryId,
            string? token,
            CancellationToken cancellationToken)
        {
            // Shared by all page requests; once any page fails, requests that have not yet started
            // skip the download and return null.
            var isBreak = false;

            async Task<TryResult<IReadOnlyCollection<ItemDto>>> GetItemsPartAsync(int page)
            {
                if (isBreak) return null!;

                var result = await _itemsService.GetPartAsync(page, token, categoryId, cancellationToken).ConfigureAwait(false);
                if (result.IsFaulted) isBreak = true;

                // Checked after the request, so a cancelled load throws before the page's progress
                // is counted.
                cancellationToken.ThrowIfCancellationRequested();
                IncrementStep(IncrementStepOnGetItemsPart);
                return result;
            }

            return Enumerable.Range(0, itemParts).WaitAllByPartsAsync<int, TryResult<IReadOnlyCollection<ItemDto>>>(
                GetItemsPartAsync,
                ThreadLoading.VeryHigh,
                cancellationToken);
        }

        /// <summary>
        /// isPartialUpdate picks UpdatePartialCacheAsync for owned items and UpdateCacheAsync for
        /// the full item list.
        /// </summary>
        private Task<TryResult> UpdateItemsAsync(IEnumerable<ItemDto> items, bool isPartialUpdate, CancellationToken cancellationToken) =>
            UpdateAsync(items, values => isPartialUpdate
                ? _itemsProvider.UpdatePartialCacheAsync(values)
                : _itemsProvider.UpdateCacheAsync(values), cancellationToken);

        /// <summary>
        /// Wraps one cache write in two progress increments of 5, one before and one after, so the
        /// progress bar moves even during a long write; the write's result is returned unchanged.
        /// </summary>
        private async Task<TryResult> UpdateAsync<TValue>(IEnumerable<TValue> values, Func<IEnumerable<TValue>, Task<TryResult>> updateValues, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            IncrementStep(IncrementStepOnUpdate);
            var result = await updateValues(values).ConfigureAwait(false);
            IncrementStep(IncrementStepOnUpdate);
            return result;
        }
    }
}
