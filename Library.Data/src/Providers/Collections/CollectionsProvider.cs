/*
 * Keeps an in-memory cache of the user's collections and their items in step with a local
 * repository and a remote collections service. InitializeCacheInternalAsync fills the cache from
 * the repository and resolves each item link through the items provider. UpdateCacheInternalAsync
 * reconciles the cache with a full list received from elsewhere. The public operations call the
 * remote service first. Only after the service succeeds do they write the repository and then
 * mutate the cached model. All of them except the reads and the initial load run inside
 * ExecuteWithUpdateLockAsync, so they do not overlap one another.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Library.Analytics.Logger;
using Library.Common;
using Library.Data.Extensions;
using Library.Data.Providers.Items;
using Library.Data.Repository.Collections;
using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Collections;
using Library.Services.Exceptions;
using Collection = Library.Domain.Entities.Collection;

namespace Library.Data.Providers.Collections;

/// <summary>
/// Defines a service for managing collections of items.
/// </summary>
public class CollectionsProvider : BaseProvider<CollectionDto>, ICollectionsProvider
{
    /// <summary>
    /// Resolves item ids to full item models; a faulted lookup means the item is unknown.
    /// </summary>
    private readonly IItemsProvider _itemsProvider;
    /// <summary>
    /// Remote service; its responses are the source of truth for a collection's properties after
    /// each user operation.
    /// </summary>
    private readonly ICollectionsService _collectionsService;
    /// <summary>
    /// Local store of collection rows and collection-to-item links, with CreatedAt kept as an
    /// invariant-culture string.
    /// </summary>
    private readonly ICollectionsRepository _collectionsRepository;

    /// <summary>
    /// Cache keyed by collection id. The cached models are mutated in place, including their Items
    /// lists, so callers holding a model see later changes.
    /// </summary>
    private readonly ConcurrentDictionary<int, Domain.Models.CollectionItem> _collections = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionsProvider"/> class.
    /// </summary>
    public CollectionsProvider(
        ILogger logger,
        IItemsProvider itemsProvider,
        ICollectionsService collectionsService,
        ICollectionsRepository collectionsRepository)
        : base(logger)
    {
        _itemsProvider = itemsProvider;
        _collectionsService = collectionsService;
        _collectionsRepository = collectionsRepository;
    }

    /// <inheritdoc />
    protected override async Task<TryResult> InitializeCacheInternalAsync()
    {
        // Clearing first means that if either repository read below fails, the cache is left empty
        // rather than half-filled with stale data.
        _collections.Clear();

        var collections = await _collectionsRepository.GetCollectionsAsync().ConfigureAwait(false);
        if (collections.IsFaulted)
        {
            return collections.ChangePayload<IEnumerable<Collection>>();
        }

        var collectionItems = await _collectionsRepository.GetCollectionItemsAsync().ConfigureAwait(false);
        if (collectionItems.IsFaulted)
        {
            return collectionItems.ChangePayload<IEnumerable<CollectionToItem>>();
        }

        // The dictionary value is the whole grouping, so each collection id maps to all of its
        // link rows in one lookup.
        var collectionItemGroups = collectionItems.Value
            .GroupBy(i => i.CollectionId)
            .ToDictionary(g => g.Key);

        foreach (var collection in collections.Value)
        {
            // A collection with no link rows still gets cached, with an empty item list.
            if (!collectionItemGroups.TryGetValue(collection.Id, out var items))
            {
                _collections.TryAdd(collection.Id, collection.ToModel(Enumerable.Empty<Domain.Models.CollectionModelItem>(), CollectionCanBeActivated(collection)));

                continue;
            }

            var modelItems = new List<Domain.Models.CollectionModelItem>();
            foreach (var item in items)
            {
                var modelItem = await _itemsProvider.GetItemByIdAsync(item.ItemId).ConfigureAwait(false);
                if (modelItem.IsFaulted)
                {
                    // The link points to an item the items provider cannot resolve, so it is
                    // pruned from the repository and left out of the cache.
                    await _collectionsRepository.DeleteCollectionItemAsync(collection.Id, item.ItemId).ConfigureAwait(false);
                    continue;
                }

                // The stored string CreatedAt is parsed back into a UTC date, the inverse of the
                // invariant-culture ToString used when links are written.
                modelItems.Add(new Domain.Models.CollectionModelItem
                {
                    Item = modelItem.Value,
                    CreatedAt = item.CreatedAt.ParseAsUtcDateTime(CultureInfo.InvariantCulture)
                });
            }

            _collections.TryAdd(collection.Id, collection.ToModel(modelItems, CollectionCanBeActivated(collection)));
        }

        return TryResult.Success;
    }

    /// <summary>
    /// Only the fixed history collection is marked as not activatable; every other name yields
    /// true.
    /// </summary>
    private static bool CollectionCanBeActivated(Collection collection)
    {
        return collection.Name != ConfigurationTokens.FixedCollectionNameHistory;
    }

    /// <inheritdoc />
    public Task<TryResult> DeletePartialCacheAsync(string itemId)
    {
        // Removes one item from every cached collection, both the repository link and the
        // in-memory entry, under the update lock.
        return ExecuteWithUpdateLockAsync(async () =>
            {
                foreach (var collection in _collections.Values)
                {
                    await _collectionsRepository.DeleteCollectionItemAsync(collection.Id, itemId).ConfigureAwait(false);
                    // ToArray snapshots the matches first, because removing from Items while
                    // enumerating the Where over it would invalidate the enumeration.
                    collection.Items
                        .Where(item => item.Item.Id == itemId)
                        .ToArray()
                        .ForEach(item => collection.Items.Remove(item));
                }

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    protected override async Task UpdateCacheInternalAsync(IEnumerable<CollectionDto> collections)
    {
        if (collections == null)
        {
            return;
        }

        // When the received list contains duplicate ids, the first occurrence wins.
        var receivedCollections = collections
            .GroupBy(collection => collection.Id)
            .ToDictionary(group => group.Key, group => group.First());

        foreach (var collection in _collections.Values)
        {
            if (!receivedCollections.TryGetValue(collection.Id, out var receivedCollection))
            {
                continue;
            }

            await UpdateCollectionCacheInternalAsync(collection, receivedCollection).ConfigureAwait(false);
        }

        // Computed from the cache keys before any deletion or addition in this method, so it holds
        // exactly the cached ids absent from the received list.
        var removedCollectionIds = _collections.Keys.Except(receivedCollections.Keys);
        foreach (var id in removedCollectionIds)
        {
            await DeleteCollectionCacheInternalAsync(id).ConfigureAwait(false);
        }

        // Lazy query: ContainsKey is evaluated during the loop below, after the deletions, against
        // the live cache.
        var addedCollections = receivedCollections
            .Where(p => !_collections.ContainsKey(p.Key))
            .Select(p => p.Value);

        foreach (var collection in addedCollections)
        {
            await AddCollectionCacheInternalAsync(collection).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Brings one cached collection and its repository rows up to date with a received copy.
    /// Properties are written only if they differ. Items are then diffed by id into delete and add
    /// lists, and the lists are applied to Items and the repository at the end.
    /// </summary>
    private async Task UpdateCollectionCacheInternalAsync(Domain.Models.CollectionItem oldCollection, CollectionDto receivedCollection)
    {
        // With these argument types this resolves to the private static Equals overload below,
        // which compares properties only and ignores items.
        if (!Equals(oldCollection, receivedCollection))
        {
            UpdateCollectionProperties(oldCollection, receivedCollection);

            await _collectionsRepository
                .UpdateCollectionAsync(receivedCollection.Id, receivedCollection.ToEntity())
                .ConfigureAwait(false);
        }

        // Received items indexed by id, keeping the first when an id repeats; a null item list is
        // treated as empty.
        var receivedItems = receivedCollection.Items
            .EmptyIfNull()
            .GroupBy(item => item.Id)
            .ToDictionary(group => group.Key, group => group.First());

        var collectionItemsForAdd = new List<Domain.Models.CollectionModelItem>();
        var collectionItemsForDelete = new List<Domain.Models.CollectionModelItem>();

        foreach (var collectionItem in oldCollection.Items)
        {
            // A cached item absent from the received copy is dropped.
            if (!receivedItems.TryGetValue(collectionItem.Item.Id, out var receivedItem))
            {
                collectionItemsForDelete.Add(collectionItem);
                continue;
            }

            // An item whose timestamps match by EqualsWithoutMillisecond is left untouched, so a
            // difference confined to milliseconds does not cause a rewrite.
            if (collectionItem.CreatedAt.EqualsWithoutMillisecond(receivedItem.CreatedAt))
            {
                continue;
            }

            // A changed timestamp is handled as delete-then-add, so the link is rewritten with the
            // received CreatedAt. If the item no longer resolves, it is deleted and not re-added.
            collectionItemsForDelete.Add(collectionItem);

            var item = await _itemsProvider.GetItemByIdAsync(receivedItem.Id).ConfigureAwait(false);
            if (item.IsFaulted)
            {
                continue;
            }

            collectionItemsForAdd.Add(new Domain.Models.CollectionModelItem
            {
                Item = item.Value,
                CreatedAt = receivedItem.CreatedAt
            });
        }

        // These ids come from Items before any removal in this method. Changed-timestamp items
        // were already handled above and are therefore not inserted twice here. Example: old {A,
        // B} and received {A (same time), C}: B is deleted, C is inserted, and A stays.
        var oldItemIds = oldCollection.Items
            .Select(item => item.Item.Id)
            .ToHashSet();

        // Received items that do not resolve through the items provider are skipped, so they end
        // up neither in the cache nor in the repository.
        var collectionItemsForInsert = receivedCollection.Items.EmptyIfNull().Where(item => !oldItemIds.Contains(item.Id)).ToArray();
        foreach (var receivedItem in collectionItemsForInsert)
        {
            var item = await _itemsProvider.GetItemByIdAsync(receivedItem.Id).ConfigureAwait(false);
            if (item.IsFaulted)
            {
                continue;
            }

            collectionItemsForAdd.Add(new Domain.Models.CollectionModelItem
            {
                Item = item.Value,
                CreatedAt = receivedItem.CreatedAt
            });
        }

        if (collectionItemsForDelete.Any())
        {
            // Removes the exact instances collected from Items above.
            collectionItemsForDelete.ForEach(oldCollection.Items.Remove);

            await _collectionsRepository
                .DeleteCollectionItemsAsync(receivedCollection.Id, collectionItemsForDelete.Select(item => item.Item.Id))
                .ConfigureAwait(false);
        }

        if (collectionItemsForAdd.Any())
        {
            collectionItemsForAdd.ForEach(oldCollection.Items.Add);

            // Lazy projection, enumerated by the repository call; the CreatedAt is formatted with
            // the invariant culture to match how links are parsed on load.
            var entities = collectionItemsForAdd.Select(item => new CollectionToItem
            {
                CollectionId = receivedCollection.Id,
                ItemId = item.Item.Id,
                CreatedAt = item.CreatedAt.ToString(CultureInfo.InvariantCulture)
            });

            await _collectionsRepository
                .AddCollectionItemsAsync(entities)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Copies every stored property from a received DTO onto the cached model; Id and Items are not
    /// touched.
    /// </summary>
    private static void UpdateCollectionProperties(Domain.Models.CollectionItem collection, CollectionDto collectionDto)
    {
        collection.Name = collectionDto.Name;
        collection.IsFixed = collectionDto.IsFixed;
        collection.IsShareLocked = collectionDto.IsShareLocked;
        collection.IsAddItemLocked = collectionDto.IsAddItemLocked;
        collection.IsDeleteItemLocked = collectionDto.IsDeleteItemLocked;
        collection.CanBeShared = collectionDto.CanBeShared;
        collection.CreatedAt = collectionDto.CreatedAt;
        collection.UpdatedAt = collectionDto.UpdatedAt;
        collection.OwnerName = collectionDto.OwnerName;
    }

    /// <summary>
    /// Property-by-property comparison used to skip needless repository updates. Name and OwnerName
    /// use IsEquals, the rest use ==, and Items are not compared.
    /// </summary>
    private static bool Equals(Domain.Models.CollectionItem oldCollection, CollectionDto receivedCollection)
    {
        return oldCollection.Id == receivedCollection.Id
               && oldCollection.Name.IsEquals(receivedCollection.Name)
               && oldCollection.IsFixed == receivedCollection.IsFixed
               && oldCollection.IsShareLocked == receivedCollection.IsShareLocked
               && oldCollection.IsAddItemLocked == receivedCollection.IsAddItemLocked
               && oldCollection.IsDeleteItemLocked == receivedCollection.IsDeleteItemLocked
               && oldCollection.CanBeShared == receivedCollection.CanBeShared
               && oldCollection.CreatedAt == receivedCollection.CreatedAt
               && oldCollection.UpdatedAt == receivedCollection.UpdatedAt
               && oldCollection.OwnerName.IsEquals(receivedCollection.OwnerName);
    }

    /// <summary>
    /// Links are removed before the collection row, then the cache entry; the same order is used by
    /// DeleteCollectionAsync and DeleteAccessCollectionAsync.
    /// </summary>
    private async Task DeleteCollectionCacheInternalAsync(int id)
    {
        await _collectionsRepository.DeleteCollectionItemsAsync(id).ConfigureAwait(false);
        await _collectionsRepository.DeleteCollectionAsync(id).ConfigureAwait(false);

        _collections.TryRemove(id, out _);
    }

    /// <summary>
    /// Persists a received collection and its resolvable items, then caches and returns the model.
    /// The collection row is written before the item links, and items that do not resolve are
    /// skipped.
    /// </summary>
    private async Task<Domain.Models.CollectionItem> AddCollectionCacheInternalAsync(CollectionDto collection)
    {
        var collectionEntity = collection.ToEntity();
        await _collectionsRepository.AddCollectionAsync(collectionEntity).ConfigureAwait(false);

        var collectionItems = new List<Domain.Models.CollectionModelItem>();

        // The null-forgiving operator means a null item list here throws instead of being treated
        // as empty, unlike the EmptyIfNull handling in the update path.
        foreach (var receivedItem in collection.Items!)
        {
            var item = await _itemsProvider.GetItemByIdAsync(receivedItem.Id).ConfigureAwait(false);
            if (item.IsFaulted)
            {
                continue;
            }

            collectionItems.Add(new Domain.Models.CollectionModelItem
            {
                Item = item.Value,
                CreatedAt = receivedItem.CreatedAt
            });
        }

        // Skips the repository call entirely when no item resolved.
        if (collectionItems.Any())
        {
            var entities = collectionItems.Select(item => new CollectionToItem
            {
                CollectionId = collection.Id,
                ItemId = item.Item.Id,
                CreatedAt = item.CreatedAt.ToString(CultureInfo.InvariantCulture)
            });

            await _collectionsRepository
                .AddCollectionItemsAsync(entities)
                .ConfigureAwait(false);
        }

        // The cached model is built from the entity, so activatability is judged by the entity's
        // name.
        var collectionModel = collectionEntity.ToModel(collectionItems, CollectionCanBeActivated(collectionEntity));

        // TryAdd leaves the cache unchanged if this id is already present, but the newly built
        // model is still returned.
        _collections.TryAdd(collection.Id, collectionModel);

        return collectionModel;
    }

    /// <inheritdoc />
    public Task<TryResult<ICollection<Domain.Models.CollectionItem>>> GetCollectionsAsync()
    {
        // Waits until the cache is ready; the returned values are the cached model instances
        // themselves.
        return WaitReadyAndGetValueAsync(() => _collections.Values);
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionItem>> GetCollectionAsync(int collectionId)
    {
        return WaitReadyAndGetValueAsync(() => GetCollectionInternal(collectionId));
    }

    /// <summary>
    /// Lock-free lookup used inside the update-locked operations. An unknown id becomes a failed
    /// result wrapping KeyNotFoundException, and a found model is returned through the implicit
    /// conversion to TryResult.
    /// </summary>
    private TryResult<Domain.Models.CollectionItem> GetCollectionInternal(int collectionId)
    {
        if (!_collections.TryGetValue(collectionId, out var collection))
        {
            return new KeyNotFoundException($"Not found collection {collectionId}").ToFailedTryResult<Domain.Models.CollectionItem>();
        }

        return collection;
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionItem>> AddCollectionAsync(string token, string collectionName)
    {
        // Creates the collection remotely, then stores the returned entity locally and caches it
        // with an empty item list; a service failure leaves local state unchanged.
        return ExecuteWithUpdateLockAsync<Domain.Models.CollectionItem>(
            async () =>
            {
                var collection = await _collectionsService.AddCollectionAsync(token, collectionName).ConfigureAwait(false);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<CollectionDto>();
                }

                var collectionEntity = collection.Value.ToEntity();
                await _collectionsRepository.AddCollectionAsync(collectionEntity).ConfigureAwait(false);

                var collectionModel = collectionEntity.ToModel(Enumerable.Empty<Domain.Models.CollectionModelItem>(), CollectionCanBeActivated(collectionEntity));

                _collections.TryAdd(collection.Value.Id, collectionModel);

                return collectionModel;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> UpdateCollectionAsync(string token, int collectionId, string collectionName)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                // Checking the cache first means an unknown id fails without any remote call.
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                var result = await _collectionsService.EditCollectionAsync(token, collectionId, collectionName).ConfigureAwait(false);
                if (result.IsFaulted)
                {
                    return result.ChangePayload<CollectionDto>();
                }

                // The service response, not the requested name, is applied, so any other
                // properties it returns are also refreshed.
                UpdateCollectionProperties(collection.Value, result.Value);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, result.Value.ToEntity())
                    .ConfigureAwait(false);

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> DeleteCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // Local deletion happens only after the service confirms, so a remote failure
                // keeps the collection cached and stored.
                var result = await _collectionsService.DeleteCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (result.IsFaulted)
                {
                    return result.ChangePayload();
                }

                await _collectionsRepository.DeleteCollectionItemsAsync(collectionId).ConfigureAwait(false);
                await _collectionsRepository.DeleteCollectionAsync(collectionId).ConfigureAwait(false);

                _collections.TryRemove(collectionId, out var _);

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionItem>> AddShareCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync<Domain.Models.CollectionItem>(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // Sharing changes collection properties remotely; the response is copied onto the
                // cached model, which is then returned.
                var result = await _collectionsService.AddShareCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (result.IsFaulted)
                {
                    return result.ChangePayload<CollectionDto>();
                }

                UpdateCollectionProperties(collection.Value, result.Value);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, result.Value.ToEntity())
                    .ConfigureAwait(false);

                return collection.Value;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> DeleteShareCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // Same flow as sharing: cache check, remote call, then both the property copy and
                // the repository update come from the response.
                var result = await _collectionsService.DeleteShareCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (result.IsFaulted)
                {
                    return result.ChangePayload<CollectionDto>();
                }

                UpdateCollectionProperties(collection.Value, result.Value);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, result.Value.ToEntity())
                    .ConfigureAwait(false);

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionItem>> AddAccessCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync<Domain.Models.CollectionItem>(
            async () =>
            {
                // No cache check here, because the collection being joined is not yet local. The
                // add result supplies only the id.
                var addResult = await _collectionsService.AddAccessCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (addResult.IsFaulted)
                {
                    return addResult.ChangePayload<CollectionDto>();
                }

                // A second call fetches the full collection, including its items, so
                // AddCollectionCacheInternalAsync can store the links.
                var collectionResult = await _collectionsService.GetCollectionAsync(token, addResult.Value.Id).ConfigureAwait(false);
                if (collectionResult.IsFaulted)
                {
                    return collectionResult.ChangePayload<CollectionDto>();
                }

                return await AddCollectionCacheInternalAsync(collectionResult.Value).ConfigureAwait(false);
            });
    }

    /// <inheritdoc />
    public Task<TryResult> DeleteAccessCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // A not-found reply from the service counts as already removed remotely, so local
                // deletion still proceeds; any other failure stops here.
                var deleteResult = await _collectionsService.DeleteAccessCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (deleteResult.IsFaulted && deleteResult.Exception is not CollectionsServiceNotFoundException)
                {
                    return deleteResult.ChangePayload();
                }

                await _collectionsRepository.DeleteCollectionItemsAsync(collectionId).ConfigureAwait(false);
                await _collectionsRepository.DeleteCollectionAsync(collectionId).ConfigureAwait(false);

                _collections.TryRemove(collectionId, out var _);

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionItem>> AddCopyCollectionAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync<Domain.Models.CollectionItem>(
            async () =>
            {
                // The copy is a new collection on the service; as with access, its full contents
                // are fetched by the returned id before caching.
                var copyResult = await _collectionsService.AddCopyCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (copyResult.IsFaulted)
                {
                    return copyResult.ChangePayload<CollectionDto>();
                }

                var collectionResult = await _collectionsService.GetCollectionAsync(token, copyResult.Value.Id).ConfigureAwait(false);
                if (collectionResult.IsFaulted)
                {
                    return collectionResult.ChangePayload<CollectionDto>();
                }

                return await AddCollectionCacheInternalAsync(collectionResult.Value).ConfigureAwait(false);
            });
    }

    /// <inheritdoc />
    public Task<TryResult<Domain.Models.CollectionModelItem>> AddCollectionItemAsync(string token, int collectionId, string itemId)
    {
        return ExecuteWithUpdateLockAsync<Domain.Models.CollectionModelItem>(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // The item is resolved before the remote call, so an unknown item id fails without
                // contacting the service.
                var item = await _itemsProvider.GetItemByIdAsync(itemId).ConfigureAwait(false);
                if (item.IsFaulted)
                {
                    return item.ChangePayload<Domain.Models.ModelItem>();
                }

                var addResult = await _collectionsService.AddItemCollectionAsync(token, collectionId, itemId).ConfigureAwait(false);
                if (addResult.IsFaulted)
                {
                    return addResult.ChangePayload<CollectionItemDto>();
                }

                // The service reply carries the updated collection alongside the link's CreatedAt.
                UpdateCollectionProperties(collection.Value, addResult.Value.Collection);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, addResult.Value.Collection.ToEntity())
                    .ConfigureAwait(false);

                var collectionToItem = new CollectionToItem
                {
                    CollectionId = collectionId,
                    ItemId = itemId,
                    CreatedAt = addResult.Value.CreatedAt.ToString(CultureInfo.InvariantCulture)
                };

                // The link is persisted with the string form of the service timestamp.
                await _collectionsRepository.AddCollectionItemAsync(collectionToItem).ConfigureAwait(false);

                // Parsing the stored string back gives the cached CreatedAt the same value a fresh
                // load from the repository would produce.
                var modelItem = new Domain.Models.CollectionModelItem
                {
                    Item = item.Value,
                    CreatedAt = collectionToItem.CreatedAt.ParseAsUtcDateTime(CultureInfo.InvariantCulture)
                };

                collection.Value.Items.Add(modelItem);

                return modelItem;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> DeleteCollectionItemAsync(string token, int collectionId, Domain.Models.CollectionModelItem collectionModelItem)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // The remote delete uses only the item id, but the cache removal below uses the
                // passed model.
                var deleteResult = await _collectionsService.DeleteItemCollectionAsync(token, collectionId, collectionModelItem.Item.Id).ConfigureAwait(false);
                if (deleteResult.IsFaulted)
                {
                    return deleteResult.ChangePayload<CollectionDto>();
                }

                UpdateCollectionProperties(collection.Value, deleteResult.Value);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, deleteResult.Value.ToEntity())
                    .ConfigureAwait(false);

                await _collectionsRepository.DeleteCollectionItemAsync(collectionId, collectionModelItem.Item.Id)
                    .ConfigureAwait(false);

                // Removal relies on the equality of CollectionModelItem; if Items holds no equal
                // element, the cached list is unchanged even though the repository link was
                // deleted.
                collection.Value.Items.Remove(collectionModelItem);

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> DeleteCollectionAllItemsAsync(string token, int collectionId)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                var collection = GetCollectionInternal(collectionId);
                if (collection.IsFaulted)
                {
                    return collection.ChangePayload<Domain.Models.CollectionItem>();
                }

                // Clears items remotely, then mirrors the change in the repository links and the
                // cached Items list.
                var deleteResult = await _collectionsService.DeleteAllItemsCollectionAsync(token, collectionId).ConfigureAwait(false);
                if (deleteResult.IsFaulted)
                {
                    return deleteResult.ChangePayload<CollectionDto>();
                }

                UpdateCollectionProperties(collection.Value, deleteResult.Value);

                await _collectionsRepository
                    .UpdateCollectionAsync(collectionId, deleteResult.Value.ToEntity())
                    .ConfigureAwait(false);

                await _collectionsRepository.DeleteCollectionItemsAsync(collectionId)
                    .ConfigureAwait(false);

                collection.Value.Items.Clear();

                return TryResult.Success;
            });
    }

    /// <inheritdoc />
    public Task<TryResult> UpdateHistoryCollectionAsync(string token)
    {
        return ExecuteWithUpdateLockAsync(
            async () =>
            {
                // Finds the history collection by exact name match. With no such collection
                // cached, this succeeds without contacting the service.
                var historyCollection = _collections.Values.FirstOrDefault(collection => collection.Name == ConfigurationTokens.FixedCollectionNameHistory);
                if (historyCollection == null)
                {
                    return TryResult.Success;
                }

                // The history collection is refetched from the service and merged through the same
                // diff used by UpdateCacheInternalAsync, so only changed items and properties are
                // written.
                var serviceResult = await _collectionsService.GetCollectionAsync(token, historyCollection.Id).ConfigureAwait(false);
                if (serviceResult.IsFaulted)
                {
                    return serviceResult.ChangePayload<CollectionDto>();
                }

                await UpdateCollectionCacheInternalAsync(historyCollection, serviceResult.Value).ConfigureAwait(false);

                return TryResult.Success;
            });
    }
}
