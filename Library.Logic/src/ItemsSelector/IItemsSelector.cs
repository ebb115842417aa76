/*
 * Contract for loading items unsorted, by category, by collection, or for the filtered categories.
 * Failure is reported through TryResult.
 */
using Library.Domain.Models;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Logic.ItemsSelector
{
    public interface IItemsSelector
    {
        Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsWithoutSortingAsync();

        /// <summary>
        /// The isProAvailable flag is passed in by the caller instead of being read inside.
        /// </summary>
        Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsByCategoryAsync(int categoryId, bool isProAvailable);

        Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsByCollectionAsync(int collectionId, bool isProAvailable);

        Task<TryResult<IReadOnlyCollection<ModelItem>>> GetItemsForFilteredCategoriesAsync();
    }
}
