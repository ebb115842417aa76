/*
 * Contract for collections of items: reading them as CollectionItem models; creating, renaming,
 * deleting, sharing, granting access to and copying them; and adding or removing their items.
 * Methods that change a collection take a token string as their first argument, while the two
 * reads take none. Each result comes back as a TryResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Data.Providers.Collections;

public interface ICollectionsProvider : IBaseProvider<CollectionDto>
{
    /// <summary>
    /// Keyed by a string item id, unlike the other methods here, which address a collection by an
    /// int id.
    /// </summary>
    Task<TryResult> DeletePartialCacheAsync(string itemId);
    Task<TryResult<ICollection<CollectionItem>>> GetCollectionsAsync();
    Task<TryResult<CollectionItem>>  GetCollectionAsync(int collectionId);
    Task<TryResult<CollectionItem>> AddCollectionAsync(string token, string collectionName);
    Task<TryResult> UpdateCollectionAsync(string token, int collectionId, string collectionName);
    Task<TryResult> DeleteCollectionAsync(string token, int collectionId);
    Task<TryResult<CollectionItem>> AddShareCollectionAsync(string token, int collectionId);
    Task<TryResult> DeleteShareCollectionAsync(string token, int collectionId);
    Task<TryResult<CollectionItem>> AddAccessCollectionAsync(string token, int collectionId);
    Task<TryResult> DeleteAccessCollectionAsync(string token, int collectionId);
    Task<TryResult<CollectionItem>> AddCopyCollectionAsync(string token, int collectionId);
    Task<TryResult<CollectionModelItem>> AddCollectionItemAsync(string token, int collectionId, string itemId);
    /// <summary>
    /// Takes the whole CollectionModelItem, whereas AddCollectionItemAsync takes only the item's
    /// string id.
    /// </summary>
    Task<TryResult> DeleteCollectionItemAsync(string token, int collectionId, CollectionModelItem collectionModelItem);
    Task<TryResult> DeleteCollectionAllItemsAsync(string token, int collectionId);
    Task<TryResult> UpdateHistoryCollectionAsync(string token);
}
