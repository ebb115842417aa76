/*
 * Contract that loads the categories matching the current category filter, with failure reported
 * in a TryResult.
 */
using Library.Domain.Models;
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Logic.CategoriesSelector
{
    public interface ICategoriesSelector
    {
        Task<TryResult<IReadOnlyCollection<CategoryItem>>> GetCategoriesForFilteredCategoriesAsync();
    }
}
