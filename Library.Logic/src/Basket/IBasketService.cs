/*
 * Contract for a basket of items with a running total. It offers change events for the items and
 * the total, async add and delete methods, and a restore from saved state.
 */
using Library.Domain.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Library.Logic.Basket
{
    public interface IBasketService
    {
        event EventHandler<decimal>? TotalPriceChanged;

        event EventHandler<IReadOnlyCollection<ModelItem>>? ItemsChanged;

        Task<decimal> GetTotalPriceAsync();

        Task<IReadOnlyCollection<ModelItem>> GetItemsAsync();

        Task AddItemAsync(ModelItem item);

        Task DeleteItemAsync(ModelItem item);

        Task DeleteAllItemsAsync();

        /// <summary>
        /// Returns at once and does the restore in the background; results arrive through the
        /// change events.
        /// </summary>
        void RestoreItemsFromSave();
    }
}
