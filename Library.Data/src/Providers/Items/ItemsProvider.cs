using Library.Analytics.Logger;
using Library.Api.Images;
using Library.Data.CacheFolderProvider;
using Library.Data.Exceptions;
using Library.Data.Extensions;
using Library.Data.Helpers;
using Library.Data.ImageValidator;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Vendors;
using Library.Data.Repository.Items;
using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Data.Providers.Items
{
    /// <summary>
    /// The items of the catalogue, kept in memory and in the Items table together with their download
    /// state; their files lie in the item's folder of the cache, its images in the Images folder there.
    /// </summary>
    public class ItemsProvider : BaseProvider<ItemDto>, IItemsProvider
    {
        private readonly IItemsRepository _itemsRepository;
        private readonly IVendorsProvider _vendorsProvider;
        private readonly ICategoriesProvider _categoriesProvider;
        private readonly IImageApi _imageApi;
        private readonly IImageValidator _imageValidator;
        private readonly ICacheFolderProvider _cacheFolderProvider;

        private readonly ConcurrentDictionary<string, ModelItem> _items = new ConcurrentDictionary<string, ModelItem>();

        public ItemsProvider(ILogger logger,
            IItemsRepository itemsRepository,
            IVendorsProvider vendorsProvider,
            ICategoriesProvider categoriesProvider,
            IImageApi imageApi,
            IImageValidator imageValidator,
            ICacheFolderProvider cacheFolderProvider)
            : base(logger)
        {
            _itemsRepository = itemsRepository;
            _vendorsProvider = vendorsProvider;
            _categoriesProvider = categoriesProvider;
            _imageApi = imageApi;
            _imageValidator = imageValidator;
            _cacheFolderProvider = cacheFolderProvider;
        }

        public event EventHandler<string> ClearImagePath;

        protected override async Task<TryResult> InitializeCacheInternalAsync()
        {
            _items.Clear();

            var itemsResult = await _itemsRepository.GetItemsAsync().ConfigureAwait(false);
            if (itemsResult.IsFaulted)
            {
                return itemsResult.ChangePayload();
            }

            foreach (var item in itemsResult.Value)
            {
                _items.TryAdd(item.Id, await ToModelAsync(item).ConfigureAwait(false));
            }

            return TryResult.Success;
        }

        /// <summary>
        /// The full list: items it lacks are deleted. A null list changes nothing.
        /// </summary>
        protected override Task UpdateCacheInternalAsync(IEnumerable<ItemDto> items) => UpdateItemsAsync(items, true);

        /// <summary>
        /// Adds or updates the given items only.
        /// </summary>
        public Task<TryResult> UpdatePartialCacheAsync(IEnumerable<ItemDto> items) =>
            ExecuteWithUpdateLockAsync(() => UpdateItemsAsync(items, false));

        /// <summary>
        /// The database is written first, then the cache. A known item keeps its download state and its
        /// previous version, so a new version of it can be handled.
        /// </summary>
        private async Task UpdateItemsAsync(IEnumerable<ItemDto> items, bool isFullList)
        {
            if (items == null)
            {
                return;
            }

            var receivedItems = items.GroupBy(item => item.Id).ToDictionary(group => group.Key, group => group.First());

            if (isFullList)
            {
                foreach (var id in _items.Keys.Except(receivedItems.Keys).ToList())
                {
                    await _itemsRepository.DeleteItemAsync(id).ConfigureAwait(false);
                    _items.TryRemove(id, out _);
                }
            }

            foreach (var receivedItem in receivedItems.Values)
            {
                if (_items.TryGetValue(receivedItem.Id, out var model))
                {
                    var entity = receivedItem.ToEntity(model.State);
                    if (JsonConvert.SerializeObject(entity) == JsonConvert.SerializeObject(model.ToEntity()))
                    {
                        continue;
                    }

                    await _itemsRepository.UpdateItemAsync(entity).ConfigureAwait(false);
                    var previousVersion = model.PreviousVersion;
                    await ApplyAsync(entity, model).ConfigureAwait(false);
                    model.PreviousVersion = previousVersion;
                }
                else
                {
                    var entity = receivedItem.ToEntity(ItemState.NotCached);
                    await _itemsRepository.AddItemAsync(entity).ConfigureAwait(false);
                    _items.TryAdd(entity.Id, await ToModelAsync(entity).ConfigureAwait(false));
                }
            }
        }

        private async Task<ModelItem> ToModelAsync(Item item)
        {
            var model = new ModelItem();
            await ApplyAsync(item, model).ConfigureAwait(false);
            model.PreviousVersion = model.Version;
            return model;
        }

        private async Task ApplyAsync(Item item, ModelItem model)
        {
            var vendor = await _vendorsProvider.GetItemByIdAsync(item.VendorId).ConfigureAwait(false);
            var category = await _categoriesProvider.GetItemByIdAsync(item.CategoryId).ConfigureAwait(false);
            item.ApplyTo(model, vendor.IsFaulted ? null : vendor.Value, category.IsFaulted ? null : category.Value);
        }

        public Task<TryResult> DeletePartialCacheAsync(string id) =>
            ExecuteWithUpdateLockAsync(async () =>
            {
                var result = await _itemsRepository.DeleteItemAsync(id).ConfigureAwait(false);
                _items.TryRemove(id, out _);
                return result;
            });

        public Task<TryResult<ICollection<ModelItem>>> GetItemsAsync() =>
            WaitReadyAndGetValueAsync(() => _items.Values.ToArray().ToTryResult<ICollection<ModelItem>>());

        public Task<TryResult<ICollection<ModelItem>>> GetItemsAsync(int categoryId) => GetItemsAsync(new[] { categoryId });

        /// <summary>
        /// The items of the categories and of the categories below them.
        /// </summary>
        public Task<TryResult<ICollection<ModelItem>>> GetItemsAsync(IEnumerable<int> categoryIds)
        {
            var ids = categoryIds.ToHashSet();
            return WaitReadyAndGetValueAsync(() =>
                _items.Values.Where(item => item.Category.Flatten(category => category.Parent).Any(category => ids.Contains(category.Id))).ToArray().ToTryResult<ICollection<ModelItem>>());
        }

        public Task<TryResult<ModelItem>> GetItemByIdAsync(string id) =>
            WaitReadyAndGetValueAsync(() => _items.TryGetValue(id, out var item)
                ? item
                : new KeyNotFoundException($"Not found item {id}").ToFailedTryResult<ModelItem>());

        public Task<TryResult<ICollection<ModelItem>>> GetItemsByIdsAsync(IEnumerable<string> ids) =>
            WaitReadyAndGetValueAsync(() =>
                ids.Select(id => _items.TryGetValue(id, out var item) ? item : null).Where(item => item != null).ToArray().ToTryResult<ICollection<ModelItem>>());

        public Task<TryResult> UpdateItemAsync(ModelItem item) => _itemsRepository.UpdateItemAsync(item.ToEntity());

        /// <summary>
        /// Removes the item's files but its images, and marks it not cached.
        /// </summary>
        public async Task<TryResult> ClearItemCacheAsync(ModelItem item)
        {
            var folderResult = await GetItemFolderAsync(item.Id).ConfigureAwait(false);
            if (folderResult.IsFaulted)
            {
                return folderResult.ChangePayload();
            }

            try
            {
                if (Directory.Exists(folderResult.Value))
                {
                    Directory.GetFiles(folderResult.Value).ForEach(file => file.RemoveFileSafe());
                    Directory.GetDirectories(folderResult.Value).Where(folder => Path.GetFileName(folder) != "Images").ForEach(folder => folder.RemoveDirectory(true));
                }
            }
            catch (Exception exception)
            {
                LogWithTrack(exception);
                return exception.ToFailedTryResult();
            }

            item.State = ItemState.NotCached;
            return await UpdateItemAsync(item).ConfigureAwait(false);
        }

        public async Task<TryResult> ClearItemImagesAsync(ModelItem item)
        {
            var folderResult = await GetItemFolderAsync(item.Id).ConfigureAwait(false);
            if (folderResult.IsFaulted)
            {
                return folderResult.ChangePayload();
            }

            var imagesFolder = Path.Combine(folderResult.Value, "Images");
            var images = Directory.Exists(imagesFolder) ? Directory.GetFiles(imagesFolder) : Array.Empty<string>();
            foreach (var image in images)
            {
                image.RemoveFileSafe();
                ClearImagePath?.Invoke(this, image);
            }

            foreach (var image in new[] { item.MainImage }.Concat(item.AdditionalImages).Where(image => image != null))
            {
                image.Image = null;
                image.SmallImage = null;
            }

            return TryResult.Success;
        }

        /// <summary>
        /// An item whose folder holds files besides its images is cached, else not cached; the state is
        /// saved when it changes. With <paramref name="notSetCachedState"/> only the not-cached state is set.
        /// </summary>
        public async Task<TryResult> CheckItemLocalFilesAsync(ModelItem item, bool notSetCachedState = false)
        {
            var folderResult = await GetItemFolderAsync(item.Id).ConfigureAwait(false);
            if (folderResult.IsFaulted)
            {
                return folderResult.ChangePayload();
            }

            var imagesFolder = Path.Combine(folderResult.Value, "Images") + Path.DirectorySeparatorChar;
            var hasFiles = Directory.Exists(folderResult.Value)
                && Directory.EnumerateFiles(folderResult.Value, "*", SearchOption.AllDirectories).Any(file => !file.StartsWith(imagesFolder, StringComparison.Ordinal));
            var state = hasFiles ? ItemState.Cached : ItemState.NotCached;
            if (item.State == state || (hasFiles && notSetCachedState))
            {
                return TryResult.Success;
            }

            item.State = state;
            return await UpdateItemAsync(item).ConfigureAwait(false);
        }

        public Task<TryResult> DownloadImageAsync(ModelItem item, ImageSize imageSize, string? token = null) =>
            SingleExecuteHelper.ExecuteOrWaitAsync($"{item.Id}.{imageSize.ToStringAsInt()}",
                () => DownloadImageInternalAsync(item, imageSize, token));

        public void StartDownloadImage(ModelItem item, ImageSize imageSize, string? token = null, Func<TryResult, Task>? actionAfterDownload = null) =>
            SingleExecuteHelper.ExecuteOrSkip($"{item.Id}.{imageSize.ToStringAsInt()}",
                () => DownloadImageInternalAsync(item, imageSize, token),
                actionAfterDownload);

        public Task<TryResult> DownloadAdditionalImageAsync(string itemId, ItemImage image, ImageSize imageSize, string? token = null) =>
            SingleExecuteHelper.ExecuteOrWaitAsync($"{itemId}.{image.Id}.{imageSize.ToStringAsInt()}",
                () => DownloadAdditionalImageInternalAsync(itemId, image, imageSize, token));

        public void StartDownloadAdditionalImage(string itemId, ItemImage image, ImageSize imageSize, string? token = null, Func<TryResult, Task>? actionAfterDownload = null) =>
            SingleExecuteHelper.ExecuteOrSkip($"{itemId}.{image.Id}.{imageSize.ToStringAsInt()}",
                () => DownloadAdditionalImageInternalAsync(itemId, image, imageSize, token),
                actionAfterDownload);

        private Task<TryResult> DownloadImageInternalAsync(ModelItem item, ImageSize imageSize, string token)
        {
            item.MainImage ??= new ItemImage();
            return DownloadImageInternalAsync(item.Id, item.MainImage, imageSize, string.Empty,
                fileName => _imageApi.TryDownloadImageAsync(item.Id, fileName, imageSize, token));
        }

        private Task<TryResult> DownloadAdditionalImageInternalAsync(string itemId, ItemImage image, ImageSize imageSize, string token) =>
            DownloadImageInternalAsync(itemId, image, imageSize, $"{image.Id}_",
                fileName => _imageApi.TryDownloadImageByIdAsync(image.Id, fileName, imageSize, token));

        /// <summary>
        /// A valid image already in the cache is reused; otherwise it is downloaded. The path is set on the
        /// image of that size.
        /// </summary>
        private async Task<TryResult> DownloadImageInternalAsync(string itemId, ItemImage image, ImageSize imageSize, string prefix,
            Func<string, Task<TryResult<IDictionary<string, string>>>> downloadAsync)
        {
            var folderResult = await GetItemFolderAsync(itemId).ConfigureAwait(false);
            if (folderResult.IsFaulted)
            {
                return folderResult.ChangePayload();
            }

            var folder = Path.Combine(folderResult.Value, "Images");
            folder.CreateDirectoryIfMissing();
            var height = imageSize == ImageSize.Large ? ImageHelper.LargeImageHeight : ImageHelper.SmallImageHeight;
            var pathWithoutExtension = Path.Combine(folder, prefix + height);

            var filePath = ImageHelper.GetImageFilePath(pathWithoutExtension);
            var checkResult = filePath.IsSignificant() ? await _imageValidator.CheckContentForImageAsync(filePath).ConfigureAwait(false) : default;
            TryResult<string> imageResult = !checkResult.IsFaulted && checkResult.Value
                ? filePath
                : await DownloadImageHelper.DownloadImageAsync(_imageValidator, downloadAsync, pathWithoutExtension).ConfigureAwait(false);
            if (imageResult.IsFaulted)
            {
                return imageResult.ChangePayload();
            }

            if (imageSize == ImageSize.Large)
            {
                image.Image = imageResult.Value;
            }
            else
            {
                image.SmallImage = imageResult.Value;
            }

            return TryResult.Success;
        }

        private async Task<TryResult<string>> GetItemFolderAsync(string itemId)
        {
            var cacheFolderResult = await _cacheFolderProvider.GetFolderAsync().ConfigureAwait(false);
            return cacheFolderResult.IsFaulted
                ? new CacheException("Cache is not initialized").ToFailedTryResult()
                : Path.Combine(cacheFolderResult.Value, "Cache", itemId);
        }
    }
}
