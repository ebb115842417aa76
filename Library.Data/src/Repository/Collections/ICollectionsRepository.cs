/*
 * Storage contract for Collection entities and their CollectionToItem links, each link addressed
 * by an int collection id and a string item id. Links can be read across all collections or for
 * one collection. They can be removed singly, as a listed subset, or all at once for a collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.Entities;
using Library.Infrastructure;

namespace Library.Data.Repository.Collections;

public interface ICollectionsRepository
{
    Task<TryResult<IEnumerable<Collection>>> GetCollectionsAsync();
    Task<TryResult<IEnumerable<CollectionToItem>>> GetCollectionItemsAsync();
    Task<TryResult<IEnumerable<CollectionToItem>>> GetCollectionItemsAsync(int collectionId);
    Task<TryResult> AddCollectionAsync(Collection collection);
    Task<TryResult> UpdateCollectionAsync(int collectionId, Collection collection);
    Task<TryResult> DeleteCollectionAsync(int collectionId);
    Task<TryResult> AddCollectionItemAsync(CollectionToItem collectionToItem);
    Task<TryResult> AddCollectionItemsAsync(IEnumerable<CollectionToItem> collectionToItems);
    Task<TryResult> UpdateCollectionItemAsync(int collectionId, string itemId, CollectionToItem collectionToItem);
    Task<TryResult> DeleteCollectionItemAsync(int collectionId, string itemId);
    /// <summary>
    /// This overload removes every link of the collection, while the next overload removes only the
    /// given item ids.
    /// </summary>
    Task<TryResult> DeleteCollectionItemsAsync(int collectionId);
    Task<TryResult> DeleteCollectionItemsAsync(int collectionId, IEnumerable<string> itemIds);
}
