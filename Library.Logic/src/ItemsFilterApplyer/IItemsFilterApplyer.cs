/*
 * Contract for applying the active filters to items, optionally including the current application
 * mode.
 */
using Library.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Logic.ItemsFilterApplyer
{
    public interface IItemsFilterApplyer
    {
        Task<IEnumerable<ModelItem>> ApplyFiltersAsync(IEnumerable<ModelItem> items, bool isApplyCurrentApplicationMode);
    }
}
