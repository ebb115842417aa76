/*
 * Contract for catalogue items as ModelItem models. Items can be read all at once, for one or
 * several categories, or by string id. It also manages each item's local state: cached data, main
 * and additional images at a chosen ImageSize, and files on disk. Image downloads come in two
 * forms: an awaited form, and a Start form that returns void and reports through an optional
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Data.Providers.Items;

public interface IItemsProvider : IBaseProvider<ItemDto>
{
    event EventHandler<string> ClearImagePath;
    Task<TryResult> DeletePartialCacheAsync(string id);
    Task<TryResult> UpdatePartialCacheAsync(IEnumerable<ItemDto> items);
    Task<TryResult<ICollection<ModelItem>>> GetItemsAsync();
    Task<TryResult<ICollection<ModelItem>>> GetItemsAsync(int categoryId);
    Task<TryResult<ICollection<ModelItem>>> GetItemsAsync(IEnumerable<int> categoryIds);
    Task<TryResult<ModelItem>> GetItemByIdAsync(string id);
    Task<TryResult<ICollection<ModelItem>>> GetItemsByIdsAsync(IEnumerable<string> ids);
    Task<TryResult> DownloadImageAsync(ModelItem item, ImageSize imageSize, string? token = null);
    /// <summary>
    /// Takes the same inputs as DownloadImageAsync but returns void, so its TryResult reaches the
    /// caller only through actionAfterDownload.
    /// </summary>
    void StartDownloadImage(ModelItem item, ImageSize imageSize, string? token = null, Func<TryResult, Task>? actionAfterDownload = null);
    Task<TryResult> DownloadAdditionalImageAsync(string itemId, ItemImage image, ImageSize imageSize, string? token = null);
    void StartDownloadAdditionalImage(string itemId, ItemImage image, ImageSize imageSize, string? token = null, Func<TryResult, Task>? actionAfterDownload = null);
    Task<TryResult> UpdateItemAsync(ModelItem item);
    Task<TryResult> ClearItemCacheAsync(ModelItem item);
    Task<TryResult> ClearItemImagesAsync(ModelItem item);
    Task<TryResult> CheckItemLocalFilesAsync(ModelItem item, bool notSetCachedState = false);
}
