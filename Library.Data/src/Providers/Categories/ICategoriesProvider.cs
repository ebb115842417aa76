/*
 * Contract for reading categories as CategoryItem models, either one by id, several by ids, or as
 * a list, and for fetching a category's image; each outcome comes back wrapped in TryResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Data.Providers.Categories;

public interface ICategoriesProvider : IBaseProvider<CategoryDto>
{
    Task<TryResult<ICollection<CategoryItem>>> GetItemsAsync();
    Task<TryResult<ICollection<CategoryItem>>> GetAllItemsAsync();
    Task<TryResult<CategoryItem>> GetItemByIdAsync(int id);
    Task<TryResult<ICollection<CategoryItem>>> GetItemsByIdsAsync(IEnumerable<int> ids);
    Task<TryResult> DownloadImageAsync(CategoryItem category, string? token = null);
    /// <summary>
    /// Returns nothing, so the caller learns the outcome only through the optional callback, which
    /// receives the TryResult.
    /// </summary>
    void StartDownloadImage(CategoryItem category, string? token = null, Func<TryResult, Task>? actionAfterDownload = null);
}
