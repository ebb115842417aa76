using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Services.Categories;
using Library.Services.Items;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// The categories that the server finds for a search, as the cache holds them.
    /// </summary>
    public class FilterByCategoriesQuery : FlagFilter, IFilterByCategoriesQuery
    {
        private readonly ICategoriesService _categoriesService;
        private readonly ICategoriesProvider _categoriesProvider;
        private IReadOnlyCollection<CategoryItem> _categories = new CategoryItem[0];

        public FilterByCategoriesQuery(ICategoriesService categoriesService, ICategoriesProvider categoriesProvider)
        {
            _categoriesService = categoriesService;
            _categoriesProvider = categoriesProvider;
        }

        public Task<IReadOnlyCollection<CategoryItem>> GetFilteredCategoriesAsync() => Task.FromResult(_categories);

        /// <summary>
        /// A category id of 0 searches all categories. A failed search finds nothing.
        /// </summary>
        public async Task FilterCategoriesByQueryAsync(string query, int? categoryId = 0, string? token = default, CancellationToken cancellationToken = default)
        {
            var found = await _categoriesService.GetAsync(token, categoryId == 0 ? null : categoryId, query, cancellationToken).ConfigureAwait(false);
            var categories = found.IsFaulted ? default : await _categoriesProvider.GetItemsByIdsAsync(found.Value.Select(category => category.Id)).ConfigureAwait(false);
            _categories = found.IsFaulted || categories.IsFaulted ? new CategoryItem[0] : categories.Value.ToArray();
            Reapply();
        }

        public Task CleanFilteredCategoriesAsync()
        {
            _categories = new CategoryItem[0];
            SetApplied(false);
            return Task.CompletedTask;
        }
    }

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
