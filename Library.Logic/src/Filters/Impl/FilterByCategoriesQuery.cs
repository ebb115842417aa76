using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Data.Providers.Categories;
using Library.Domain.Models;
using Library.Services.Categories;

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
}
