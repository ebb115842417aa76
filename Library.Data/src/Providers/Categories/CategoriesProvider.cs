using Library.Api.Images;
using Library.Domain.DTO;
using Library.Domain.Entities;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Analytics.Logger;
using Library.Data.CacheFolderProvider;
using Library.Data.Exceptions;
using Library.Data.Extensions;
using Library.Data.Helpers;
using Library.Data.ImageValidator;
using Library.Data.Repository.Categories;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Library.Data.Providers.Categories
{
    public class CategoriesProvider : BaseProvider<CategoryDto>, ICategoriesProvider
    {
        private readonly IImageApi _imageApi;
        private readonly IImageValidator _imageValidator;
        private readonly ICacheFolderProvider _cacheFolderProvider;
        private readonly ICategoriesRepository _categoriesRepository;

        private readonly ConcurrentDictionary<int, CategoryItem> _categories = new ConcurrentDictionary<int, CategoryItem>();

        public CategoriesProvider(ILogger logger,
            IImageApi imageApi,
            IImageValidator imageValidator,
            ICacheFolderProvider cacheFolderProvider,
            ICategoriesRepository categoriesRepository)
            : base(logger)
        {
            _imageApi = imageApi;
            _imageValidator = imageValidator;
            _cacheFolderProvider = cacheFolderProvider;
            _categoriesRepository = categoriesRepository;
        }

        protected override async Task<TryResult> InitializeCacheInternalAsync()
        {
            _categories.Clear();
            var result = await _categoriesRepository.GetCategoriesAsync()
                .ConfigureAwait(false);
            if (result.IsFaulted || !result.Value.Any())
            {
                return result.ChangePayload();
            }

            result.Value.ForEach(category =>
            {
                var model = category.ToModel();
                model.IsVisible = true;
                return _categories.TryAdd(category.Id, model);
            });

            FillCategories(_categories);
            FillClientType(_categories.Values);

            return TryResult.Success;
        }

        private static void FillCategories(IDictionary<int, CategoryItem> categories)
        {
            var categoryItems = categories.Values;
            var groupedCategories = categoryItems.GroupBy(category => category.CategoryId);
            foreach (var categoryGroup in groupedCategories)
            {
                if (categoryGroup.Key.HasValue &&
                    categories.TryGetValue(categoryGroup.Key.Value, out var parent))
                {
                    categoryGroup.ForEach(category => category.Parent = parent);
                    parent.Categories = new ObservableCollection<CategoryItem>(categoryGroup);
                }
            }
        }

        private static void FillClientType(ICollection<CategoryItem> allCategories)
        {
            allCategories.ForEach(category => category.ClientType = ClientCategoryType.Common);

            var stubCategories = allCategories.Where(category => category.Type != CategoryType.Common);
            foreach (var category in stubCategories)
            {
                category.Flatten(c => c.Categories.EmptyIfNull())
                    .ForEach(c => c.ClientType = MaxType(c.ClientType, MappingToClientType(category.Type)));

                category.Parent.Flatten(c => c.Parent)
                    .ForEach(c => c.ClientType = MaxType(c.ClientType, ClientCategoryType.AnyContains));
            }
        }

        private static ClientCategoryType MaxType(ClientCategoryType first, ClientCategoryType second)
        {
            return (ClientCategoryType)Math.Max((int)first, (int)second);
        }

        private static ClientCategoryType MappingToClientType(CategoryType type)
        {
            switch (type)
            {
                case CategoryType.Special: return ClientCategoryType.Special;
                case CategoryType.Free: return ClientCategoryType.Free;
                default: return ClientCategoryType.Common;
            }
        }

        protected override async Task UpdateCacheInternalAsync(IEnumerable<CategoryDto> categories)
        {
            if (categories == null)
            {
                return;
            }

            var receivedCategories = categories.GroupBy(category => category.Id)
                .ToDictionary(
                    group => group.Key,
                    group => group.First());

            var deletedIds = _categories.Keys.Except(receivedCategories.Keys);
            foreach (var id in deletedIds)
            {
                await _categoriesRepository.DeleteCategoryAsync(id)
                    .ConfigureAwait(false);
                _categories.TryRemove(id, out _);
            }

            var mutualIds = _categories.Keys.Intersect(receivedCategories.Keys);
            foreach (var id in mutualIds)
            {
                var oldCategory = _categories[id];
                var newCategory = receivedCategories[id];
                if (Equals(oldCategory, newCategory))
                {
                    continue;
                }

                var category = newCategory.ToEntity();
                await _categoriesRepository.UpdateCategoryAsync(category.Id, category)
                    .ConfigureAwait(false);
                oldCategory.Name = newCategory.Name;
                oldCategory.EnglishName = newCategory.EnglishName;
                oldCategory.CategoryId = newCategory.CategoryId;
                oldCategory.UserIndex = newCategory.UserIndex;
                oldCategory.Type = newCategory.Type;
            }

            var newIds = receivedCategories.Keys.Except(_categories.Keys);
            foreach (var id in newIds)
            {
                var newCategory = receivedCategories[id];
                await _categoriesRepository.AddCategoryAsync(newCategory.ToEntity())
                    .ConfigureAwait(false);
                _categories.TryAdd(id, newCategory.ToModel());
            }

            FillCategories(_categories);
            FillClientType(_categories.Values);
        }

        private static bool Equals(CategoryItem oldCategory, CategoryDto newCategory)
        {
            return oldCategory.Id == newCategory.Id &&
                   oldCategory.Name.IsEquals(newCategory.Name) &&
                   oldCategory.EnglishName.IsEquals(newCategory.EnglishName) &&
                   oldCategory.CategoryId == newCategory.CategoryId &&
                   oldCategory.UserIndex == newCategory.UserIndex &&
                   oldCategory.Type == newCategory.Type;
        }

        public Task<TryResult<ICollection<CategoryItem>>> GetItemsAsync()
        {
            return this.WaitReadyAndGetValueAsync(() => _categories.Values.Where(category => category.CategoryId == null).ToArray().ToTryResult<ICollection<CategoryItem>>());
        }

        public Task<TryResult<ICollection<CategoryItem>>> GetAllItemsAsync()
        {
            return this.WaitReadyAndGetValueAsync(() => _categories.Values);
        }

        public Task<TryResult<CategoryItem>> GetItemByIdAsync(int id)
        {
            return this.WaitReadyAndGetValueAsync(() =>
                _categories.TryGetValue(id, out var category) ?
                    category :
                    new KeyNotFoundException($"Not found item {id}").ToFailedTryResult<CategoryItem>());
        }

        public Task<TryResult<ICollection<CategoryItem>>> GetItemsByIdsAsync(IEnumerable<int> ids)
        {
            return this.WaitReadyAndGetValueAsync(() =>
                ids.Select(id => _categories.TryGetValue(id, out var category) ? category : null).Where(category => category != null)
                    .ToArray()
                    .ToTryResult<ICollection<CategoryItem>>());
        }

        public Task<TryResult> DownloadImageAsync(CategoryItem category, string token = null)
        {
            ClearCategoryImageIfEmpty(category);
            return SingleExecuteHelper.ExecuteOrWaitAsync($"{category.Id}.{ImageSize.Small.ToStringAsInt()}",
                async () => await DownloadImageInternalAsync(category, token).ConfigureAwait(false));
        }

        public void StartDownloadImage(CategoryItem category, string token = null, 
            Func<TryResult, Task> actionAfterDownload = null)
        {
            ClearCategoryImageIfEmpty(category);

            SingleExecuteHelper.ExecuteOrSkip(
                $"{category.Id}.{ImageSize.Small.ToStringAsInt()}",
                async () => await DownloadImageInternalAsync(category, token).ConfigureAwait(false),
                actionAfterDownload);
        }

        private async Task<TryResult> DownloadImageInternalAsync(CategoryItem category, string token)
        {
            var cacheFolderResult = await _cacheFolderProvider.GetFolderAsync()
                .ConfigureAwait(false);
            if (cacheFolderResult.IsFaulted)
            {
                return new CacheException("Cache is not initialized").ToFailedTryResult();
            }

            var path = System.IO.Path.Combine(cacheFolderResult.Value, "Cache", category.Id.ToString(), "Images");
            path.CreateDirectoryIfMissing();

            var imagePathWithoutExtension = System.IO.Path.Combine(path, ImageHelper.SmallImageHeight.ToString());
            var imageDownloadResult = await DownloadImageAsync(
                    filename => DownloadImageAsync(category.Id, filename, token),
                    imagePathWithoutExtension)
                .ConfigureAwait(false);
            var file = imageDownloadResult.IsFaulted ? string.Empty : imageDownloadResult.Value;

            SetCategoryImage(category, file);
            return imageDownloadResult.ChangePayload();
        }

        private static void SetCategoryImage(CategoryItem category, string imagePath)
        {
            category.MainImage ??= new CategoryImage();
            category.MainImage.SmallImage = imagePath;
        }

        private static void ClearCategoryImageIfEmpty(CategoryItem category)
        {
            if (category.MainImage != null)
            {
                category.MainImage.SmallImage = null;
            }
        }

        private async Task<TryResult<string>> DownloadImageAsync(
            Func<string, Task<TryResult<string>>> downloadImageAsync,
            string filePathWithoutExtension)
        {
            var filePath = ImageHelper.GetImageFilePath(filePathWithoutExtension);
            if (filePath.IsSignificant())
            {
                if (await CheckImageFileAsync(filePath)
                    .ConfigureAwait(false))
                {
                    return filePath;
                }
            }

            try
            {
                var downloadResult = await downloadImageAsync.Invoke(filePathWithoutExtension)
                    .ConfigureAwait(false);
                if (downloadResult.IsFaulted)
                {
                    return downloadResult.ChangePayload();
                }

                filePath = downloadResult.Value;
            }
            catch (Exception exception)
            {
                LogWithTrack(exception);
                return exception.ToFailedTryResult();
            }

            return filePath;
        }

        private async Task<bool> CheckImageFileAsync(string file)
        {
            if (!System.IO.File.Exists(file))
            {
                return false;
            }

            var checkResult = await _imageValidator.CheckContentForImageAsync(file).ConfigureAwait(false);
            return !checkResult.IsFaulted && checkResult.Value;
        }

        private Task<TryResult<string>> DownloadImageAsync(int categoryId, string filePathWithoutExtension, string token)
        {
            return DownloadImageHelper.DownloadImageAsync(
                _imageValidator,
                tempFileName => _imageApi.TryDownloadImageAsync(categoryId, tempFileName, token),
                filePathWithoutExtension);
        }
    }
}
