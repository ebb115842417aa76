/*
 * Contract for filtering items by a text query, color indexes and an optional category, with async
 * apply, clear and read-back of the results.
 */
using Library.Domain.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.Filters
{
    public interface IFilterByItemsQuery
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        Task<IReadOnlyCollection<ModelItem>> GetFilteredItemsAsync();

        Task FilterItemsByQueryAsync(string query, int[] colorIndexes, int? categoryId, string token, CancellationToken cancellationToken = default);

        Task CleanFilteredItemsAsync();
    }
}
