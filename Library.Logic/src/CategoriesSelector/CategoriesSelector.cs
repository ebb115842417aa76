/*
 * Returns the categories of the active category filter, copied into an array, and gives a failed
 * result when no filter is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.Filters;

namespace Library.Logic.CategoriesSelector
{
    public class CategoriesSelector : ICategoriesSelector
    {
        private readonly IFilterByCategoriesQuery _filterByCategoriesQuery;

        public CategoriesSelector(IFilterByCategoriesQuery filterByCategoriesQuery)
        {
            _filterByCategoriesQuery = filterByCategoriesQuery;
        }

        public async Task<TryResult<IReadOnlyCollection<Domain.Models.CategoryItem>>> GetCategoriesForFilteredCategoriesAsync()
        {
            // IsFilterApplied is checked first, so GetFilteredCategoriesAsync is never called
            // without a filter. ToArray copies the sequence into a read-only collection that
            // becomes the result value.
            return _filterByCategoriesQuery.IsFilterApplied 
                       ? (await _filterByCategoriesQuery.GetFilteredCategoriesAsync().ConfigureAwait(false)).ToArray()
                       : new InvalidOperationException("Filter must be applied").ToFailedTryResult();
        }
    }
}
