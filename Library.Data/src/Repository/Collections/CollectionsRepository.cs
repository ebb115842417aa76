/*
 * Stores collections and their item memberships in two SQLite tables, Collections and
 * CollectionItems, through Dapper. Each method builds one SQL string and passes it with a
 * parameter object to the base helpers QueryAsync or ExecuteAsync, so callers receive a TryResult
 * instead of an exception when a statement fails. Membership rows are identified by the pair
 * CollectionId and ItemId. DeleteCollectionAsync's statement deletes only from Collections; the
 * item rows are removed through the separate DeleteCollectionItemsAsync methods.
 */
using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Domain.Entities;
using Library.Infrastructure;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Dapper;

namespace Library.Data.Repository.Collections
{
    /// <summary>
    /// Holds no state of its own; every call gets a new connection from the base class, so two
    /// calls never share a transaction.
    /// </summary>
    public class CollectionsRepository : RepositoryBase, ICollectionsRepository
    {
        public CollectionsRepository(ILogger logger, IDatabase database)
            : base(logger, database)
        {

        }

        #region - 取得 -

        /// <summary>
        /// Collectionsテーブルから全コレクションを取得する
        /// </summary>
        /// <returns></returns>
        public Task<TryResult<IEnumerable<Collection>>> GetCollectionsAsync()
        {
            // Rows come back ordered by Name; the selected column names match the Collection
            // properties Dapper fills by name.
            return QueryAsync<Collection>($@"
SELECT
Id, Name, IsFixed, IsShareLocked, IsAddItemLocked, IsDeleteItemLocked, CanBeShared, CreatedAt, UpdatedAt, OwnerName
FROM Collections
ORDER BY Name;");
        }

        /// <summary>
        /// CollectionItemsテーブルから全アイテムを取得する
        /// </summary>
        /// <returns></returns>
        public Task<TryResult<IEnumerable<CollectionToItem>>> GetCollectionItemsAsync()
        {
            // With no ORDER BY, the row order is whatever SQLite returns.
            return QueryAsync<CollectionToItem>($@"
SELECT
ItemId, CollectionId, CreatedAt
FROM CollectionItems;");
        }

        /// <summary>
        /// CollectionItemsテーブルからcollectionIdに関連する全アイテムを取得する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <returns></returns>
        public Task<TryResult<IEnumerable<CollectionToItem>>> GetCollectionItemsAsync(int collectionId)
        {
            // The interpolation inserts only the parameter's name, never its value, so the
            // placeholder reads @collectionId and stays matched to the anonymous object's property
            // if the argument is renamed.
            return QueryAsync<CollectionToItem>($@"
SELECT
ItemId, CollectionId, CreatedAt
FROM CollectionItems
WHERE CollectionId = @{nameof(collectionId)};", new
            {
                collectionId
            });
        }

        #endregion

        #region - 追加 -

        /// <summary>
        /// 新規コレクションを追加する
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public Task<TryResult> AddCollectionAsync(Collection collection)
        {
            // Id is written from the caller's object rather than generated here, and each
            // placeholder binds to the Collection property of the same name.
            return ExecuteAsync($@"
INSERT INTO Collections (
Id, Name, IsFixed, IsShareLocked, IsAddItemLocked, IsDeleteItemLocked, CanBeShared, CreatedAt, UpdatedAt, OwnerName
) VALUES (
@Id, @Name, @IsFixed, @IsShareLocked, @IsAddItemLocked, @IsDeleteItemLocked, @CanBeShared, @CreatedAt, @UpdatedAt, @OwnerName
);", collection);
        }

        #endregion

        #region - 更新 -

        /// <summary>
        /// コレクション情報を更新する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public Task<TryResult> UpdateCollectionAsync(int collectionId, Collection collection)
        {
            // The row is chosen by collectionId, and collection.Id is never read. CreatedAt is
            // overwritten as well, so a caller must pass the stored value to keep it. A missing
            // row is not reported because ExecuteAsync drops the affected-row count.
            return ExecuteAsync($@"
UPDATE Collections
SET Name = @Name, IsFixed = @IsFixed, IsShareLocked = @IsShareLocked, IsAddItemLocked = @IsAddItemLocked, IsDeleteItemLocked = @IsDeleteItemLocked, CanBeShared = @CanBeShared, CreatedAt = @CreatedAt, UpdatedAt = @UpdatedAt, OwnerName = @OwnerName
WHERE Id = @{nameof(collectionId)};", new
            {
                collectionId,
                collection.Name,
                collection.IsFixed,
                collection.IsShareLocked,
                collection.IsAddItemLocked,
                collection.IsDeleteItemLocked,
                collection.CanBeShared,
                collection.CreatedAt,
                collection.UpdatedAt,
                collection.OwnerName
            });
        }

        #endregion

        #region - 削除 -

        /// <summary>
        /// コレクションを削除する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <returns></returns>
        public Task<TryResult> DeleteCollectionAsync(int collectionId)
        {
            // Removes only the Collections row; item rows need
            // DeleteCollectionItemsAsync(collectionId).
            return ExecuteAsync($@"
DELETE FROM Collections
WHERE Id = @{nameof(collectionId)};", new
            {
                collectionId,
            });
        }

        #endregion

        #region - コレクション アイテム -

        #region - 追加 -

        /// <summary>
        /// CollectionItemsテーブルにcollectionToItemを追加する
        /// </summary>
        /// <param name="collectionToItem"></param>
        /// <returns></returns>
        public Task<TryResult> AddCollectionItemAsync(CollectionToItem collectionToItem)
        {
            return ExecuteAsync($@"
INSERT INTO CollectionItems (
ItemId, CollectionId, CreatedAt
) VALUES (
@ItemId, @CollectionId, @CreatedAt
);", collectionToItem);
        }

        /// <summary>
        /// CollectionItemsテーブルにcollectionToItemsを追加する
        /// </summary>
        /// <param name="collectionToItems"></param>
        /// <returns></returns>
        public Task<TryResult> AddCollectionItemsAsync(IEnumerable<CollectionToItem> collectionToItems)
        {
            // Builds a single multi-row INSERT with indexed parameter names per element. For
            // example, two items give "(@ItemId0, @CollectionId0, @CreatedAt0), (@ItemId1,
            // @CollectionId1, @CreatedAt1)" and six parameters.
            var parameters = new DynamicParameters();
            // Select is lazy, so the parameters are added while string.Join enumerates it; the
            // sequence is walked once, before the empty check below.
            string values = string.Join(", ", collectionToItems.Select((i, index) =>
            {
                parameters.Add($"ItemId{index}", i.ItemId);
                parameters.Add($"CollectionId{index}", i.CollectionId);
                parameters.Add($"CreatedAt{index}", i.CreatedAt);
                return $"(@ItemId{index}, @CollectionId{index}, @CreatedAt{index})";
            }));

            // No rows give no statement, as an empty VALUES list is not valid SQL.
            if (values.Length == 0)
            {
                // Reports success without opening a connection, even when the database is not
                // initialized.
                return Task.FromResult(TryResult.Success);
            }

            // All rows go in one statement, so SQLite inserts them together; if it fails, no row
            // from this batch is added.
            return ExecuteAsync(
$@"INSERT INTO CollectionItems (ItemId, CollectionId, CreatedAt) VALUES {values};", parameters);
        }

        #endregion

        #region - 更新 -

        /// <summary>
        /// CollectionItemsテーブルに,collectionId, itemIdに関連したcollectionToItemを更新する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <param name="itemId"></param>
        /// <param name="collectionToItem"></param>
        /// <returns></returns>
        public Task<TryResult> UpdateCollectionItemAsync(int collectionId, string itemId, CollectionToItem collectionToItem)
        {
            // Only CreatedAt changes. The key comes from the itemId and collectionId arguments,
            // and the ItemId and CollectionId on collectionToItem are ignored.
            return ExecuteAsync($@"
UPDATE CollectionItems
SET CreatedAt = @CreatedAt
WHERE ItemId = @itemId AND CollectionId = @collectionId;", new
            {
                collectionId,
                itemId,
                collectionToItem.CreatedAt
            });
        }

        #endregion

        #region - 削除 -

        /// <summary>
        /// 指定のCollectionItemをDBから削除する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public Task<TryResult> DeleteCollectionItemAsync(int collectionId, string itemId)
        {
            // Deletes the one membership row for this item in this collection; the item's rows in
            // other collections remain.
            return ExecuteAsync($@"
DELETE FROM CollectionItems
WHERE ItemId = @itemId AND CollectionId = @collectionId;", new
            {
                collectionId,
                itemId
            });
        }

        /// <summary>
        /// DBから指定のコレクションに関連する全てのCollectionItemを削除する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <returns></returns>
        public Task<TryResult> DeleteCollectionItemsAsync(int collectionId)
        {
            // Deletes every membership row of the collection, for example alongside
            // DeleteCollectionAsync.
            return ExecuteAsync($@"
DELETE FROM CollectionItems
WHERE CollectionId = @{nameof(collectionId)};", new
            {
                collectionId
            });
        }

        /// <summary>
        /// DBから指定のコレクションに関連する指定のCollectionItemsを削除する
        /// </summary>
        /// <param name="collectionId"></param>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        public Task<TryResult> DeleteCollectionItemsAsync(int collectionId, IEnumerable<string> itemIds)
        {
            // Dapper expands IN @itemIds into one parameter per element, so a list of three ids
            // becomes three bound values.
            return ExecuteAsync($@"
DELETE FROM CollectionItems
WHERE CollectionId = @{nameof(collectionId)} 
AND ItemId IN @{nameof(itemIds)};", new
            {
                collectionId,
                itemIds
            });
        }

        #endregion

        #endregion
    }
}
