/*
 * Wraps a remote items API so that callers get a TryResult instead of an exception. Every method
 * except UploadItemAsync first asks the network check service whether a connection exists, then
 * calls the API, converts the response to a DTO and turns error statuses, non-empty error text or
 * thrown exceptions into failed results. UploadItemAsync runs a staged flow: validate the replace
 * flags, look up an existing item by name and category, create an upload link and PUT the model
 * bytes to it, create or update the item record, then send data files in size-limited groups. It
 * reports progress between stages and tries to delete the link if a later stage throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.Items;
using Library.Api.Items.Requests;
using Library.Api.Items.Responses;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.CryptHelper;
using Library.Services.Exceptions;
using Library.Services.Extensions;
using Library.Services.Helpers;
using Library.Services.Items.Data;
using Library.Services.Network;

namespace Library.Services.Items
{
    /// <summary>
    /// Holds no state beyond the three injected dependencies, so concurrent calls on one instance
    /// share nothing except those objects.
    /// </summary>
    public class ItemsService : IItemsService
    {
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes, computed in 64-bit because of the L suffixes. It is
        /// the size argument given to FileGroups.Split in UploadItemAsync, and each group it yields
        /// goes out in its own UploadItemDataAsync call.
        /// </summary>
        private const long ItemDataFilesQuerySize = 5L * 1024L * 1024L;
        
        /// <summary>
        /// Every server call in this class goes through this client, including the link creation
        /// and deletion used during uploads.
        /// </summary>
        private readonly IItemsApi _itemsApi;
        /// <summary>
        /// Used only to hash the model bytes before they are uploaded.
        /// </summary>
        private readonly ICryptHelper _cryptHelper;
        /// <summary>
        /// Consulted at the start of every public method except UploadItemAsync, which reaches it
        /// only through IsItemExistAsync.
        /// </summary>
        private readonly INetworkCheckService _networkCheckService;
        
        public ItemsService(IItemsApi itemsApi, ICryptHelper cryptHelper, INetworkCheckService networkCheckService)
        {
            _itemsApi = itemsApi;
            _cryptHelper = cryptHelper;
            _networkCheckService = networkCheckService;
        }
        
        /// <summary>
        /// The connectivity check runs outside the try block, so an exception thrown by the check
        /// itself propagates to the caller instead of becoming a failed result.
        /// </summary>
        public async Task<TryResult<InfoDto>> GetInfoAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetInfoAsync(token, categoryId, cancellationToken).ConfigureAwait(false);
                
                // Success needs both conditions: a response with a non-error status but non-empty
                // error text still fails. The cast gives the conditional a common type, and the
                // DTO on the other branch converts implicitly to TryResult<InfoDto>.
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<InfoDto>)new ItemsServiceException($"Retrieve items parts error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                // Catches everything raised by the API call or the DTO conversion, including
                // cancellation through the token, and keeps it as the inner exception.
                return new ItemsServiceException("Can't retrieve items parts from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// The page number is passed through unchanged; any range rules are left to the API.
        /// </summary>
        public async Task<TryResult<IReadOnlyCollection<ItemDto>>> GetPartAsync(int page, string token = default, int? categoryId = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetPartAsync(page, token, categoryId, cancellationToken).ConfigureAwait(false);
                
                // ToArray materialises the mapped items, so the caller gets a finished array
                // rather than a lazy query over the response. A null Result makes Select throw
                // ArgumentNullException, which the catch below turns into a failed result.
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.Select(i => i.ToDto()).ToArray()
                    : (TryResult<IReadOnlyCollection<ItemDto>>)new ItemsServiceException($"Retrieve items part error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve items part from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Same check, call and convert pattern as GetPartAsync, without a page argument.
        /// </summary>
        public async Task<TryResult<IReadOnlyCollection<ItemDto>>> GetOwnedAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetOwnedAsync(token, categoryId, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.Select(i => i.ToDto()).ToArray()
                    : (TryResult<IReadOnlyCollection<ItemDto>>)new ItemsServiceException($"Retrieve items owned error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve items owned from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// All filters are optional and forwarded unchanged; omitted ones reach the API as null.
        /// </summary>
        public async Task<TryResult<IReadOnlyCollection<ItemSearchDto>>> SearchAsync(
            string token = default,
            int? categoryId = default,
            string searchQuery = default,
            int[] colorIndexes = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                // colorIndexes is passed as the caller's array reference, not copied.
                var response = await _itemsApi.SearchAsync(token, categoryId, searchQuery, colorIndexes, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.Select(i => i.ToDto()).ToArray()
                    : (TryResult<IReadOnlyCollection<ItemSearchDto>>)new ItemsServiceException($"Retrieve items search error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve items search from server", ex).ToFailedTryResult();
            }
        }

        /// <summary>
        /// The id is not validated here; an empty or unknown id is reported only through the API's
        /// error status or an exception.
        /// </summary>
        public async Task<TryResult<ItemDto>> GetItemAsync(
            string id,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetItemAsync(id, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemDto>)new ItemsServiceException($"Retrieve get item error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Same pattern as GetItemAsync, returning the item's tags DTO.
        /// </summary>
        public async Task<TryResult<ItemTagsDto>> GetItemTagsAsync(
            string id,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetItemTagsAsync(id, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemTagsDto>)new ItemsServiceException($"Retrieve get item tags error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item tags from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Same pattern again; the result is converted to an ItemModelDto.
        /// </summary>
        public async Task<TryResult<ItemModelDto>> GetItemLinkAsync(
            string id,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetItemLinkAsync(id, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemModelDto>)new ItemsServiceException($"Retrieve get item link error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item link from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// UploadItemAsync calls this to decide whether an upload becomes an update, and a failed
        /// result here aborts that upload.
        /// </summary>
        public async Task<TryResult<ItemExistDto>> IsItemExistAsync(
            string name,
            int categoryId,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.IsItemExistAsync(name, categoryId, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemExistDto>)new ItemsServiceException($"Retrieve item exists error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item exists from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// When no existedItemId is given and a category is set, the name is looked up in that
        /// category. An item found there turns the upload into an update, and the replace flags
        /// then choose which parts are updated. Unlike the other methods, this one does not check
        /// connectivity up front, so offline failures surface as exceptions from the API calls.
        /// </summary>
        public async Task<TryResult<ItemDto>> UploadItemAsync(
            UploaderModelItem item,
            string token = default,
            string existedItemId = default,
            Action<UploadItemProgress> progress = default,
            CancellationToken cancellationToken = default)
        {
            // Stays empty until a link is created, so the catch blocks delete a link only when one
            // exists.
            var itemLink = string.Empty;

            try
            {
                // Both path lists become FileInfo objects without any existence check; a missing
                // file shows up only when the API reads it.
                var itemData = item.ItemData?.Select(w => new FileInfo(w)).ToArray();
                var additionalImages = item.AdditionalImages?.Select(w => new FileInfo(w)).ToArray();

                // Built before any upload. FileLink, FileSize and FileHash are filled in later,
                // and only when the model file is actually sent. The four TextureFile arrays are
                // parallel: index i of each comes from the same TextureFiles entry.
                var itemRequest = new ItemUploadRequest
                {
                    Name = item.Name,
                    EnglishName = item.EnglishName,
                    Url = item.Url,
                    Price = item.Price,
                    VendorId = item.VendorId,
                    ItemType = (int?)item.Type,
                    ItemForm = (int?)item.ItemForm,
                    ItemRender = (int?)item.ItemRender,
                    ItemMapping = (int?)item.ItemMapping,
                    ItemMaterials = item.ItemMaterials?.Select(material => (int)material).ToArray(),
                    CategoryId = item.CategoryId,
                    Description = item.Description,
                    ForRegistered = item.ForRegistered,
                    IsProfessional = item.IsProfessional,
                    IsActive = item.IsActive,
                    IsOnModeration = item.IsOnModeration,
                    IsEmptyAuthor = item.IsEmptyAuthor,
                    UserGroupId = item.UserGroupId,
                    Grade = item.Grade,
                    TrianglesNumber = item.TrianglesNumber,
                    Dimensions = item.Dimensions,
                    Tags = item.Tags,
                    SuggestedVendorName = item.SuggestedVendorName,
                    SuggestedCategoryName = item.SuggestedCategoryName,
                    
                    RejectedDescription = item.CustomProps?.RejectedDescription,
                    TextureImageDepth = item.CustomProps?.TextureImageDepth,
                    TextureImageWidth = item.CustomProps?.TextureImageWidth,
                    TextureImageHeight = item.CustomProps?.TextureImageHeight,
                    TextureType = (int?)item.CustomProps?.TextureType,
                    TextureFileSorts = item.CustomProps?.TextureFiles?.Select(f => f.Sort).ToArray(),
                    TextureFileNames = item.CustomProps?.TextureFiles?.Select(f => f.FileName).ToArray(),
                    TextureFileImageDepths = item.CustomProps?.TextureFiles?.Select(f => f.ImageDepth).ToArray(),
                    TextureFileTypes = item.CustomProps?.TextureFiles?.Select(f => (int?)f.TextureType).ToArray(),
                    
                    RemoveFromGroups = item.RemoveFromGroups
                };

                // An explicit existedItemId skips the lookup, and so does a null CategoryId,
                // because the check needs a category.
                if (existedItemId is null && item.CategoryId != null)
                {
                    var checkIfIsItemExistResult = await IsItemExistAsync(item.Name, item.CategoryId.Value, token, cancellationToken).ConfigureAwait(false);
                    
                    if (checkIfIsItemExistResult.IsFaulted)
                    {
                        // Only the message of the lookup failure is kept; its original exception
                        // is not attached as an inner exception.
                        return new Exception($"Check is item exists failed: {checkIfIsItemExistResult.Exception.Message}").ToFailedTryResult();
                    }

                    // A negative lookup clears existedItemId to null, so the rest of the method
                    // treats the upload as a new item.
                    existedItemId = checkIfIsItemExistResult.Value.IsItemExist ? checkIfIsItemExistResult.Value.Id : null;
                }
                
                // Example: both replace flags are false and the lookup found id "a". There is
                // nothing to replace, so the call fails rather than create a duplicate.
                if (item.IsReplaceModel is false && item.IsReplaceAdditionalImages is false && existedItemId is not null)
                {
                    return new Exception("Item exist").ToFailedTryResult();
                }

                // "is not true" covers both a null image list and an empty one. This rule applies
                // to new items as well.
                if (item.IsReplaceModel is false && item.IsReplaceAdditionalImages && additionalImages?.Any() is not true)
                {
                    return new Exception("Item with replace additional images only, not contain any additional images").ToFailedTryResult();
                }
                
                // This forbids the image-replace flag for Multitexture items even when
                // IsReplaceModel is also set.
                if (item.IsReplaceAdditionalImages && item.Type == ItemType.Multitexture)
                {
                    return new Exception("Uploading additional images for Multitexture is forbidden").ToFailedTryResult();
                }
                
                // First progress report, with every stage flag still at its default.
                progress?.Invoke(new UploadItemProgress());
                
                // The model file is sent for a new item, or for an existing one when
                // IsReplaceModel is set and a path is given. Example: an existing item with
                // IsReplaceModel true and an empty Path skips this block, and UpdateItemModelAsync
                // is then called with no FileLink on the request.
                if (existedItemId is null || (item.IsReplaceModel && item.Path.IsSignificant()))
                {
                    if (item.Path.IsNullOrEmpty())
                    {
                        return new Exception("Item model not exist").ToFailedTryResult();
                    }

                    // Only a new item requires a main image; it is checked before the upload link
                    // is created. For an existing item the current image is kept when none is given.
                    if (existedItemId is null && item.Image.IsNullOrEmpty())
                    {
                        return new Exception("Item main image is missing").ToFailedTryResult();
                    }
                    
                    // The link is created only after every validation above has passed, so those
                    // early returns never leave a link behind.
                    var linkResponse = await _itemsApi.CreateItemLinkAsync(token, cancellationToken).ConfigureAwait(false);

                    // This failure is returned rather than thrown, and itemLink is still empty
                    // here, so there is nothing to clean up.
                    if (linkResponse.Status == ResponseStatus.Error || !linkResponse.Error.IsNullOrEmpty())
                    {
                        return new CategoriesServiceException($"Create link error: [{linkResponse.Status}] {linkResponse.Error}").ToFailedTryResult();
                    }

                    // Assigning the local as well arms the link deletion in both catch blocks for
                    // every failure from here on.
                    itemRequest.FileLink = itemLink = linkResponse.Result;

                    // The whole model file is read synchronously into memory. FileSize and the
                    // hash are both computed from these same bytes, so they describe exactly what
                    // is PUT to the link.
                    var modelBytes = File.ReadAllBytes(item.Path);
                    
                    itemRequest.FileSize = modelBytes.Length;
                    itemRequest.FileHash = _cryptHelper.CalcHash(modelBytes);

                    // Exceptions thrown by the request itself, such as a WebException for an error
                    // status, skip the check below and go straight to the catch blocks, which
                    // delete the link.
                    var uploadResult = await UploadByLinkAsync(itemRequest.FileLink, modelBytes, cancellationToken).ConfigureAwait(false);

                    if (uploadResult.IsFaulted)
                    {
                        // A non-OK status from the link upload is thrown, so the catch below
                        // deletes the created link.
                        throw uploadResult.Exception;
                    }
                }

                // Second progress report: the model stage has finished or was skipped.
                progress?.Invoke(new UploadItemProgress
                {
                    IsItemUpload = true
                });

                // A null image is passed on to every create and update call below.
                var mainImage = item.Image.IsSignificant() ? new FileInfo(item.Image) : null;
                
                // The response stays null for an existing item when neither update branch runs. In
                // that case no data files are sent, and the method returns a null DTO.
                ItemResponse response = null;
                
                if (existedItemId is not null)
                {
                    // If both replace flags are set, both updates run in order, and the response
                    // from the image update replaces this one. Data files are then attached using
                    // the id from that later response.
                    if (item.IsReplaceModel)
                    {
                        response = await _itemsApi.UpdateItemModelAsync(existedItemId, itemRequest, mainImage, token, cancellationToken).ConfigureAwait(false);
                    }

                    if (item.IsReplaceAdditionalImages && additionalImages?.Length > 0)
                    {
                        response = await _itemsApi.UpdateAdditionalImagesAsync(existedItemId, additionalImages, token, cancellationToken).ConfigureAwait(false);
                    }
                }
                else
                {
                    // For a new item, the main image, the additional images and the request
                    // carrying the uploaded file's link are all sent in one call.
                    response = await _itemsApi.UploadItemAsync(itemRequest, mainImage, additionalImages, token, cancellationToken).ConfigureAwait(false);
                }

                // Third progress report: the item record has been sent.
                progress?.Invoke(new UploadItemProgress
                {
                    IsItemUpload = true,
                    IsItemSent = true
                });
                
                // Data files are attached to the id the server returned, not to existedItemId. The
                // result of each group call is ignored, so a rejected group does not stop the loop
                // or fail the upload.
                if (itemData?.Length > 0 && response != null)
                {
                    foreach (var filesGroup in FileGroups.Split(itemData, ItemDataFilesQuerySize))
                    {
                        await _itemsApi.UploadItemDataAsync(response.Id, filesGroup, token, cancellationToken).ConfigureAwait(false);
                    }
                }
                
                // Final progress report; it is reached even when no data files were sent.
                progress?.Invoke(new UploadItemProgress
                {
                    IsItemUpload = true,
                    IsItemSent = true,
                    IsItemDataSent = true
                });

                // The null-conditional operator passes a null DTO into the implicit conversion
                // when no create or update call ran.
                return response?.ToDto();
            }
            catch (SendRequestException ex)
            {
                // Cleanup is best effort: any failure while deleting the link is swallowed, so the
                // caller sees the original send error together with the response content it
                // carried.
                try
                {
                    // The delete uses the same cancellation token, so if cancellation caused the
                    // failure, the delete may be cancelled too and the link left in place.
                    if (itemLink.IsNullOrWhiteSpace() is false)
                    {
                        await _itemsApi.DeleteItemLinkAsync(itemLink, token, cancellationToken).ConfigureAwait(false);
                    }
                }
                catch
                {
                    // ignored
                }
                
                return new Exception($"Can't upload modelItem: {ex.Content}", ex).ToFailedTryResult();
            }
            catch (Exception ex)
            {
                // Also handles the failure rethrown after the link upload and any I/O error from
                // reading the model file. Both happen after the link exists, so the delete below
                // runs.
                try
                {
                    if (itemLink.IsNullOrWhiteSpace() is false)
                    {
                        await _itemsApi.DeleteItemLinkAsync(itemLink, token, cancellationToken).ConfigureAwait(false);
                    }
                }
                catch
                {
                    // ignored
                }
                
                return new Exception("Can't upload modelItem", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Sends the raw model bytes as the body of an HTTP PUT to the given link, with no extra
        /// headers.
        /// </summary>
        private static async Task<TryResult<bool>> UploadByLinkAsync(string itemLink, byte[] content, CancellationToken cancellationToken)
        {
            var httpRequest = WebRequest.Create(itemLink);
            
            httpRequest.Method = "PUT";
            // Declares the body length before the request stream is opened, so the exact byte
            // count is sent.
            httpRequest.ContentLength = content.Length;
            
            // The stream is disposed before the response is requested, which ends the request
            // body.
            using (var requestStream = await httpRequest.GetRequestStreamAsync().ConfigureAwait(false))
            {
                await requestStream.WriteAsync(content, 0, content.Length, cancellationToken).ConfigureAwait(false);
            }
            
            // GetResponseAsync takes no token, so cancellation can interrupt only the body write,
            // not the wait for the server's reply. HttpWebRequest throws WebException for error
            // statuses, so those never reach the check below.
            var response = (HttpWebResponse)await httpRequest.GetResponseAsync().ConfigureAwait(false);

            try
            {
                // Only 200 counts as success. Example: a 204 reply yields a failed result, which
                // UploadItemAsync rethrows so that the link gets deleted.
                return response.StatusCode == HttpStatusCode.OK
                    ? true
                    : (TryResult<bool>)new CategoriesServiceException($"Upload by link error: [{response.StatusCode}]").ToFailedTryResult();
            }
            finally
            {
                // Disposes the response on both the success and the failure branch.
                response?.Dispose();
            }
        }

        /// <summary>
        /// Returns the non-generic TryResult, because a delete has no payload to convert.
        /// </summary>
        public async Task<TryResult> DeleteItemAsync(string itemId, string token = default, CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.DeleteItemAsync(itemId, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? TryResult.Success
                    : new ItemsServiceException($"Retrieve delete item error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve delete item from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Same pattern as the other read methods; the result is converted to an
        /// ItemVotingStatusDto.
        /// </summary>
        public async Task<TryResult<ItemVotingStatusDto>> GetVotingStatusAsync(
            string itemId,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.GetVotingStatusAsync(itemId, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemVotingStatusDto>)new ItemsServiceException($"Retrieve item voting statuses error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item voting statuses from server", ex).ToFailedTryResult();
            }
        }
        
        /// <summary>
        /// Wraps the direction in a request body and returns the voting status the server reports
        /// after the vote, converted to the same DTO that GetVotingStatusAsync returns.
        /// </summary>
        public async Task<TryResult<ItemVotingStatusDto>> VoteAsync(
            string itemId,
            ItemVoteDirection direction,
            string token = default,
            CancellationToken cancellationToken = default)
        {
            if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
            {
                return new ItemsServiceException("Network connection error.").ToFailedTryResult();
            }

            try
            {
                var response = await _itemsApi.VoteAsync(itemId, new ItemVoteRequest{Direction = direction}, token, cancellationToken).ConfigureAwait(false);
                
                return response.Status != ResponseStatus.Error && response.Error.IsNullOrEmpty()
                    ? response.Result.ToDto()
                    : (TryResult<ItemVotingStatusDto>)new ItemsServiceException($"Retrieve item voting statuses error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }
            catch (Exception ex)
            {
                return new ItemsServiceException("Can't retrieve item voting statuses from server", ex).ToFailedTryResult();
            }
        }
    }
}
