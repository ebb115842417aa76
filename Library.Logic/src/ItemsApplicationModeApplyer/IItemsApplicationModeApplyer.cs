/*
 * Contract for narrowing items to an application mode. When no mode is passed, the mode argument
 * is null.
 */
using Library.Domain.Models;
using Library.Logic.ApplicationMode;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Logic.ItemsApplicationModeApplyer
{
    public interface IItemsApplicationModeApplyer
    {
        Task<IEnumerable<ModelItem>> ApplyApplicationModeAsync(IEnumerable<ModelItem> items, ApplicationModeType? applicationMode = default);
    }
}
