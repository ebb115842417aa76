/*
 * Downloads every item of a category to disk for a logged-in user and reports a per-item outcome.
 * DownloadCategoryAsync checks the target folder and the user token, fetches the category's item
 * list part by part, filters it, then calls DownloadItemAsync for each item. DownloadItemAsync
 * works out the item folder through GetItemFolderAsync, checks each path with EnsureInsideFolder,
 * and downloads the archive, the main image and the additional images. Both image kinds go through
 * DownloadImageInternalAsync, which writes to a temp file and then moves it into place. One item
 * failing does not stop the others, but cancellation or a failed list fetch ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.Base;
using Library.Api.ItemDownloaderApi;
using Library.Data.Providers.Vendors;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.Network.Models;
using Library.Logic.Users;
using Library.Services.Items;
using Library.Services.Helpers;

using ImageApi = Library.Api.Images.IImageApi;

namespace Library.Logic.Network
{
    public class CategoryDownloader : ICategoryDownloader
    {
        private readonly IItemDownloaderApi _itemDownloaderApi;
        private readonly IUserProvider _userProvider;
        private readonly IItemsService _itemsService;
        private readonly ImageApi _imageApi;
        private readonly IVendorsProvider _vendorsProvider;

        public CategoryDownloader(IItemDownloaderApi itemDownloaderApi, IUserProvider userProvider, IItemsService itemsService, ImageApi imageApi, IVendorsProvider vendorsProvider)
        {
            _itemDownloaderApi = itemDownloaderApi;
            _userProvider = userProvider;
            _itemsService = itemsService;
            _imageApi = imageApi;
            _vendorsProvider = vendorsProvider;
        }

        /// <summary>
        /// Returns one state per item that passed the filters, in list order, with the saved path
        /// or the exception. Faults before the item loop are thrown and not returned.
        /// </summary>
        public async Task<List<CategoryDownloadState>> DownloadCategoryAsync(CategoryItem categoryItem,
                                                                              string pathToSave,
                                                                              bool overwrite,
                                                                              bool splitByVendors,
                                                                              bool onlyWithoutAdditionalImages,
                                                                              int? topPopular,
                                                                              IProgress<Tuple<int, int>> progress = null,
                                                                              CancellationToken cancellationToken = default)
        {
            if (pathToSave.IsNullOrWhiteSpace())
            {
                throw new Exception("Выберите папку для сохранения");
            }

            var userInfoResult = await _userProvider.GetUserInfoAsync().ConfigureAwait(false);
            // A faulted user lookup gives an empty token, so it throws the same exception as a
            // missing token.
            var token = userInfoResult.IsFaulted ? string.Empty : userInfoResult.Value.Token;
            if (token.IsNullOrWhiteSpace())
            {
                throw new Exception("Необходимо залогиниться");
            }

            // The info call only supplies PartsCount. The parts are then fetched one at a time: a
            // PartsCount of 3 requests parts 0, 1 and 2. A fault in any part throws and discards
            // the parts already gathered.
            var itemsInfoResult = await _itemsService.GetInfoAsync(token, categoryItem.Id, cancellationToken).ConfigureAwait(false);
            if (itemsInfoResult.IsFaulted)
            {
                throw itemsInfoResult.Exception;
            }

            var categoryItems = new List<ItemDto>();
            foreach (var partId in Enumerable.Range(0, itemsInfoResult.Value.PartsCount))
            {
                var getPartResult = await _itemsService.GetPartAsync(partId, token, categoryItem.Id, cancellationToken).ConfigureAwait(false);
                if (getPartResult.IsFaulted)
                {
                    throw getPartResult.Exception;
                }

                categoryItems.AddRange(getPartResult.Value);
            }

            if (onlyWithoutAdditionalImages)
            {
                // The null-conditional makes an item with null AdditionalImages count as having
                // none, so it is kept along with items whose list is empty.
                categoryItems = categoryItems.Where(i => i.AdditionalImages?.Any() != true).ToList();
            }

            if (topPopular != null)
            {
                // This runs after the images filter, so the top N is taken from the filtered
                // items. A topPopular of 0 or less leaves the list empty and leads to the
                // exception below.
                categoryItems = categoryItems.OrderByDescending(i => i.Touches).Take(topPopular.Value).ToList();
            }

            if (!categoryItems.Any())
            {
                throw new Exception("Итемов по выбранным фильтрам не нашлось");
            }

            // The first report is (0, total). Each later report comes after an item, whether or
            // not it succeeded, so the last report is (total, total).
            progress?.Report(new Tuple<int, int>(0, categoryItems.Count));

            var count = 0;
            var result = new List<CategoryDownloadState>();
            foreach (var downloadItem in categoryItems)
            {
                // Cancellation throws out of the method, and the states collected so far are not
                // returned.
                cancellationToken.ThrowIfCancellationRequested();

                // A cancellation raised inside DownloadItemAsync is caught here and recorded as a
                // DownloadingError. The check below then ends the run.
                try
                {
                    var itemPath = await DownloadItemAsync(pathToSave, categoryItem, downloadItem, overwrite, splitByVendors, token, cancellationToken).ConfigureAwait(false);
                    result.Add(new CategoryDownloadState(downloadItem, ItemState.Completed, itemPath, null));
                }
                catch (Exception ex)
                {
                    result.Add(new CategoryDownloadState(downloadItem, ItemState.DownloadingError, string.Empty, ex));
                }

                cancellationToken.ThrowIfCancellationRequested();

                progress?.Report(new Tuple<int, int>(++count, categoryItems.Count));
            }

            return result;
        }

        /// <summary>
        /// Returns the item folder on success, or the archive path when existing files are kept.
        /// Faults in folder lookup, link lookup, archive or image download remove the files already
        /// written and are thrown, so the caller records the item as failed.
        /// </summary>
        private async Task<string> DownloadItemAsync(string rootPath, CategoryItem categoryItem, ItemDto item, bool overwrite, bool splitByVendors, string token, CancellationToken cancellationToken)
        {
            var itemFolder = await GetItemFolderAsync(rootPath, categoryItem, item, splitByVendors).ConfigureAwait(false);
            if (itemFolder.IsNullOrEmpty())
            {
                throw new InvalidOperationException($"No vendor folder for item '{item.Name}'");
            }

            // Path.GetFullPath resolves segments such as "..", so a category, vendor or item name
            // that would climb out of rootPath is rejected here before any directory is created.
            EnsureInsideFolder(rootPath, itemFolder);
            itemFolder.CreateDirectoryIfMissing();

            // These checks keep an item name containing separators or ".." from writing the
            // archive or the image outside the item folder.
            var archivePath = EnsureInsideFolder(itemFolder, Path.Combine(itemFolder, item.Name + ".7z"));
            var imagePathWithoutExtension = EnsureInsideFolder(itemFolder, Path.Combine(itemFolder, item.Name));
            // The images subfolder is created only when the item has at least one additional
            // image.
            var additionalImagePath = Path.Combine(itemFolder, "images");

            // The main image is saved with the extension of its Content-Type.
            if (!overwrite && File.Exists(archivePath) && Directory.GetFiles(itemFolder, item.Name + ".*").Any(path => path != archivePath))
            {
                return archivePath;
            }

            // Any older archive is deleted before the download, whether overwriting is on or the
            // earlier set of files is incomplete.
            archivePath.RemoveFileSafe();

            var itemLinkResult = await _itemsService.GetItemLinkAsync(item.Id, token, cancellationToken).ConfigureAwait(false);
            if (itemLinkResult.IsFaulted)
            {
                throw itemLinkResult.Exception;
            }

            // A partly written archive is removed before the fault is rethrown, so no truncated
            // file stays behind.
            var downloadItemResult = await _itemDownloaderApi.TryDownloadItemAsync(itemLinkResult.Value.Link, archivePath, null, cancellationToken).ConfigureAwait(false);
            if (downloadItemResult.IsFaulted)
            {
                archivePath.RemoveFileSafe();
                throw downloadItemResult.Exception;
            }

            // The main image gets its extension from the Content-Type header, so its final path is
            // only known from imageDownloadResult.Value.
            var imageDownloadResult = await DownloadImageAsync(item.Id, imagePathWithoutExtension, ImageSize.Large, token, cancellationToken).ConfigureAwait(false);
            if (imageDownloadResult.IsFaulted)
            {
                archivePath.RemoveFileSafe();
                throw imageDownloadResult.Exception;
            }

            // Numbering starts at 1 with at least two digits, so the names are the item name plus
            // " 01", " 02" and so on, followed by LargeExt. D2 is a minimum width, so a hundredth
            // image gets "100".
            var itemIndex = 1;
            foreach (var image in item.AdditionalImages ?? Enumerable.Empty<ImageDto>())
            {
                additionalImagePath.CreateDirectoryIfMissing();
                var imagePath = EnsureInsideFolder(additionalImagePath, Path.Combine(additionalImagePath, $"{item.Name} {itemIndex++:D2}{image.LargeExt}"));
                var additionalImageDownloadResult =
                    await DownloadAdditionalImageAsync(image.Id, imagePath, ImageSize.Large, token, cancellationToken).ConfigureAwait(false);
                if (additionalImageDownloadResult.IsFaulted)
                {
                    archivePath.RemoveFileSafe();
                    imageDownloadResult.Value.RemoveFileSafe();
                    // The whole images folder is removed recursively, including the additional
                    // images of this item that were saved before the failing one.
                    additionalImagePath.RemoveDirectory(true);
                    throw additionalImageDownloadResult.Exception;
                }
            }

            return itemFolder;
        }

        /// <summary>
        /// Returns the root, then the category name, optionally the vendor name, then the item
        /// name. When vendors cannot be loaded or the item's vendor is unknown, the result is an
        /// empty string, and the item fails.
        /// </summary>
        private async Task<string> GetItemFolderAsync(string rootPath, CategoryItem categoryItem, ItemDto item, bool splitByVendors)
        {
            if (!splitByVendors)
            {
                return Path.Combine(rootPath, categoryItem.Name, item.Name);
            }

            var vendorsResult = await _vendorsProvider.GetItemsAsync().ConfigureAwait(false);
            if (vendorsResult.IsFaulted)
            {
                return string.Empty;
            }

            // The vendor is matched by Id and the first match is used. The vendor list is loaded
            // again for every item.
            var vendor = vendorsResult.Value.FirstOrDefault(w => w.Id == item.VendorId);
            if (vendor == null)
            {
                return string.Empty;
            }

            return Path.Combine(rootPath, categoryItem.Name, vendor.Name, item.Name);
        }

        /// <summary>
        /// Throws unless path resolves to a location below basePath, compared without regard to
        /// case. The separator appended to the base keeps a sibling such as "root2" from passing as
        /// inside "root". Returns the path as given, not the resolved full path.
        /// </summary>
        private static string EnsureInsideFolder(string basePath, string path)
        {
            var baseFullPath = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"Path '{path}' is outside of folder '{basePath}'");
            }

            return path;
        }

        /// <summary>
        /// The file name is completed with an extension derived from the response's Content-Type.
        /// </summary>
        private Task<TryResult<string>> DownloadImageAsync(string id, string fileNameWithoutExtension, ImageSize size, string token, CancellationToken cancellationToken = default)
        {
            return DownloadImageInternalAsync(tempFileName => _imageApi.TryDownloadImageAsync(id, tempFileName, size, token, cancellationToken), fileNameWithoutExtension, addExtension: true);
        }

        /// <summary>
        /// The caller supplies the full file name. The Content-Type header is still required even
        /// though no extension is added.
        /// </summary>
        private Task<TryResult<string>> DownloadAdditionalImageAsync(int id, string fileNameWithExtension, ImageSize size, string token, CancellationToken cancellationToken = default)
        {
            return DownloadImageInternalAsync(tempFileName => _imageApi.TryDownloadImageByIdAsync(id, tempFileName, size, token, cancellationToken), fileNameWithExtension, addExtension: false);
        }

        private static async Task<TryResult<string>> DownloadImageInternalAsync(Func<string, Task<TryResult<IDictionary<string, string>>>> download, string fileNameWithoutExtension, bool addExtension)
        {
            // Path.GetTempFileName creates an empty file on disk, so each failure path below
            // deletes it.
            var tempFileName = Path.GetTempFileName();
            var downloadResult = await download(tempFileName).ConfigureAwait(false);

            if (downloadResult.IsFaulted)
            {
                tempFileName.RemoveFileSafe();
                return downloadResult.ChangePayload();
            }

            if (!downloadResult.Value.TryGetValue(ResponseHeaders.ContentType, out var contentType))
            {
                tempFileName.RemoveFileSafe();
                return (new InvalidOperationException("Missing Content-Type header in download image result")).ToFailedTryResult();
            }

            var fileName = fileNameWithoutExtension;
            if (addExtension)
            {
                if (!ImageHelper.TryGetExtension(contentType, out var extension))
                {
                    tempFileName.RemoveFileSafe();
                    return (new InvalidOperationException($"Unknown Content-Type={contentType} header in download image result")).ToFailedTryResult();
                }

                fileName += extension;
            }

            // The target is removed first because File.Move without an overwrite flag fails when
            // the destination already exists.
            fileName.RemoveFileSafe();
            try
            {
                File.Move(tempFileName, fileName);
            }
            catch (Exception ex)
            {
                return ex.ToFailedTryResult();
            }

            // On success the final path, with any added extension, becomes the result's value.
            return fileName;
        }
    }
}
