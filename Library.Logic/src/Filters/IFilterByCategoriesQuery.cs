/*
 * Contract for filtering categories by a search query, with async apply, clear and read-back of
 * the filtered set.
 */
using Library.Domain.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.Filters
{
    public interface IFilterByCategoriesQuery
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        Task<IReadOnlyCollection<CategoryItem>> GetFilteredCategoriesAsync();

        /// <summary>
        /// The category id defaults to 0, not null, when it is not given.
        /// </summary>
        Task FilterCategoriesByQueryAsync(string query, int? categoryId = 0, string? token = default, CancellationToken cancellationToken = default);

        Task CleanFilteredCategoriesAsync();
    }
}
