using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Services.Items;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// The items that the server finds for a search by text and colours, best first, as the cache holds them.
    /// </summary>
    public class FilterByItemsQuery : FlagFilter, IFilterByItemsQuery
    {
        private readonly IItemsService _itemsService;
        private readonly IItemsProvider _itemsProvider;
        private IReadOnlyCollection<ModelItem> _items = new ModelItem[0];

        public FilterByItemsQuery(IItemsService itemsService, IItemsProvider itemsProvider)
        {
            _itemsService = itemsService;
            _itemsProvider = itemsProvider;
        }

        public Task<IReadOnlyCollection<ModelItem>> GetFilteredItemsAsync() => Task.FromResult(_items);

        /// <summary>
        /// A failed search finds nothing.
        /// </summary>
        public async Task FilterItemsByQueryAsync(string query, int[] colorIndexes, int? categoryId, string token, CancellationToken cancellationToken = default)
        {
            var found = await _itemsService.SearchAsync(token, categoryId, query, colorIndexes, cancellationToken).ConfigureAwait(false);
            var ids = found.IsFaulted ? new string[0] : found.Value.OrderByDescending(item => item.Score).Select(item => item.Id).ToArray();
            var items = await _itemsProvider.GetItemsByIdsAsync(ids).ConfigureAwait(false);
            _items = items.IsFaulted ? new ModelItem[0] : items.Value.ToArray();
            Reapply();
        }

        public Task CleanFilteredItemsAsync()
        {
            _items = new ModelItem[0];
            SetApplied(false);
            return Task.CompletedTask;
        }
    }
}
