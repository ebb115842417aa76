/*
 * Wraps the item endpoints under api/v1/items as typed asynchronous calls. Every method hands a
 * relative path, an HTTP method, the optional token and, where needed, a lambda that adds query
 * parameters, form fields or files to SendRequestAsync, inherited from ApiBase. Read, delete and
 * vote calls return the deserialized Response wrapper to the caller unchanged. The four upload
 * calls instead await an ItemUploadResponse and turn its Status into either the returned Result or
 * an exception. The class holds no fields of its own; the base URL provider and error handler
 * passed to the constructor go straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.Items.Requests;
using Library.Api.Items.Responses;
using Library.Api.Subscriptions.Responses;
using Library.Infrastructure.Extensions;
using RestSharp;

namespace Library.Api.Items
{
    /// <summary>
    /// Stateless beyond what ApiBase keeps, so one instance can serve any number of calls; each
    /// call builds its own request inside SendRequestAsync.
    /// </summary>
    public class ItemsApi : ApiBase, IItemsApi
    {
        /// <summary>
        /// Both dependencies go only to the base class, which uses them when sending; nothing is
        /// stored here.
        /// </summary>
        public ItemsApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler) : base(baseUrlProvider, requestErrorHandler)
        {
        }

        /// <summary>
        /// ExtraItems is a constant true, so it is never null and is always handed to the query
        /// helper, while categoryId goes over as a nullable value.
        /// </summary>
        public Task<Response<InfoResponse>> GetInfoAsync(string token = null, int? categoryId = null, CancellationToken cancellationToken = default)
        {
            // The configure lambda runs against the request object built for this path, so the
            // query parameters attach to this single call only.
            return SendRequestAsync<Response<InfoResponse>>("api/v1/items/info", Method.Get, token, request => request
                .AddQueryParameterIfNotNull("CategoryId", categoryId)
                .AddQueryParameterIfNotNull("ExtraItems", true), cancellationToken);
        }

        /// <summary>
        /// page is a non-nullable int, so it is always passed to the helper; no range check is made
        /// here, and values such as 0 or negatives go to the server as given.
        /// </summary>
        public Task<Response<IReadOnlyCollection<ItemResponse>>> GetPartAsync(int page, string token = null, int? categoryId = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<ItemResponse>>>("api/v1/items/part", Method.Get, token, request => request
                .AddQueryParameterIfNotNull("page", page)
                .AddQueryParameterIfNotNull("CategoryId", categoryId)
                .AddQueryParameterIfNotNull("ExtraItems", true), cancellationToken);
        }

        /// <summary>
        /// Unlike the info, part and search calls, this one sends no ExtraItems flag, only the
        /// optional category.
        /// </summary>
        public Task<Response<IReadOnlyCollection<ItemResponse>>> GetOwnedAsync(string token = null, int? categoryId = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<ItemResponse>>>("api/v1/items/owned", Method.Get, token, request => request
                .AddQueryParameterIfNotNull("CategoryId", categoryId), cancellationToken);
        }

        /// <summary>
        /// Query text, category, colour indexes and the ExtraItems flag are combined into a single
        /// GET; colorIndexes goes through the plural helper as one array.
        /// </summary>
        public Task<Response<IReadOnlyCollection<ItemSearchResponse>>> SearchAsync(string? token = null, int? categoryId = null, string? searchQuery = null, int[]? colorIndexes = null, CancellationToken cancellationToken = default)
        {
            // Blank input is turned into null before the request is built; for example "   "
            // becomes null, so whitespace is treated the same as no search text at all.
            if(searchQuery.IsNullOrWhiteSpace())
            {
                searchQuery = null;
            }

            // The lambda captures searchQuery after the normalisation above, so the adjusted value
            // is the one added to the query.
            return SendRequestAsync<Response<IReadOnlyCollection<ItemSearchResponse>>>("api/v1/items/search", Method.Get, token, request => request
                .AddQueryParametersIfNotNull("ColorIndexes", colorIndexes)
                .AddQueryParameterIfNotNull("CategoryId", categoryId)
                .AddQueryParameterIfNotNull("SearchQuery", searchQuery)
                .AddQueryParameterIfNotNull("ExtraItems", true), cancellationToken);
        }

        /// <summary>
        /// The id is placed directly into the path by string interpolation, so it is sent exactly
        /// as given.
        /// </summary>
        public Task<Response<ItemResponse>> GetItemAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ItemResponse>>($"api/v1/items/{id}", Method.Get, token, cancellationToken);
        }

        /// <summary>
        /// Same path scheme as GetItemAsync with a /tags suffix and no extra parameters.
        /// </summary>
        public Task<Response<ItemTagsResponse>> GetItemTagsAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ItemTagsResponse>>($"api/v1/items/{id}/tags", Method.Get, token, cancellationToken);
        }

        /// <summary>
        /// fillHash is always sent as true, since the constant is never null.
        /// </summary>
        public Task<Response<ItemModelResponse>> GetItemLinkAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            // The result is typed as ItemModelResponse rather than ItemResponse, so this path
            // returns a different shape from the plain item lookup.
            return SendRequestAsync<Response<ItemModelResponse>>($"api/v1/items/{id}/link", Method.Get, token, request => request
                .AddQueryParameterIfNotNull("fillHash", true), cancellationToken);
        }

        /// <summary>
        /// POST with no configure lambda, so the request carries only the path and token; the
        /// server's reply is read as a string result.
        /// </summary>
        public Task<Response<string>> CreateItemLinkAsync(string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<string>>("api/v1/items/TempLink", Method.Post, token, cancellationToken);
        }

        /// <summary>
        /// Uses the same TempLink path as the create call, but with DELETE and the key passed as a
        /// query parameter instead of in the path.
        /// </summary>
        public Task<Response<string>> DeleteItemLinkAsync(string key, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<string>>("api/v1/items/TempLink", Method.Delete, token, request => request
                .AddQueryParameterIfNotNull("key", key), cancellationToken);
        }

        /// <summary>
        /// The item id is sent as a query parameter here, not in the path as in GetItemAsync; the
        /// reply is read as a subscription result.
        /// </summary>
        public Task<Response<SubscriptionResponse>> PostDropItemAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscriptionResponse>>("api/v1/items/drop", Method.Post, token, request => request
                .AddQueryParameterIfNotNull("id", id), cancellationToken);
        }

        /// <summary>
        /// Identical to PostDropItemAsync except for the dropFree path.
        /// </summary>
        public Task<Response<SubscriptionResponse>> PostDropFreeItemAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscriptionResponse>>("api/v1/items/dropFree", Method.Post, token, request => request
                .AddQueryParameterIfNotNull("id", id), cancellationToken);
        }

        /// <summary>
        /// Identical to PostDropItemAsync except for the dropPaid path.
        /// </summary>
        public Task<Response<SubscriptionResponse>> PostDropPaidItemAsync(string id, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscriptionResponse>>("api/v1/items/dropPaid", Method.Post, token, request => request
                .AddQueryParameterIfNotNull("id", id), cancellationToken);
        }

        /// <summary>
        /// Builds one multipart POST with the main image, any additional images and every
        /// ItemUploadRequest field, then maps the reply: a null reply, an "error" status or any
        /// unrecognised status throw, and only an "ok" status returns Result, which may itself be
        /// null.
        /// </summary>
        [SuppressMessage("ReSharper", "SpecifyStringComparison")]
        public async Task<ItemResponse?> UploadItemAsync(ItemUploadRequest item, FileInfo imageFile, ICollection<FileInfo>? additionalImageFiles = null, string? token = null, CancellationToken cancellationToken = default)
        {
            // The reply type is ItemUploadResponse rather than Response<T>, because the status is
            // checked here instead of being returned to the caller.
            var response = await SendRequestAsync<ItemUploadResponse>("api/v1/items", Method.Post, token, request =>
            {
                // Each IsEmpty flag separates "not set" from "set to empty". For strings, Url ==
                // string.Empty is true only for "", and false for null or for text. For lists,
                // !x?.Any() gives null when the list is null, true when it is empty and false when
                // it has items; for example, Tags null gives null, [] gives true and ["a"] gives
                // false.
                request
                    .AddFileIfNotNull("imageFile", imageFile)
                    .AddFilesIfNotNull("additionalImageFiles", additionalImageFiles)
                    .AddParameterIfNotNull("Name", item.Name)
                    .AddParameterIfNotNull("EnglishName", item.EnglishName)
                    .AddParameterIfNotNull("Url", item.Url)
                    .AddParameterIfNotNull("IsEmptyUrl", item.Url == string.Empty)
                    .AddParameterIfNotNull("Price", item.Price)
                    .AddParameterIfNotNull("VendorId", item.VendorId)
                    .AddParameterIfNotNull("ItemType", item.ItemType)
                    .AddParameterIfNotNull("ItemForm", item.ItemForm)
                    .AddParameterIfNotNull("ItemRender", item.ItemRender)
                    .AddParameterIfNotNull("ItemMapping", item.ItemMapping)
                    .AddParameterIfNotNull("CategoryId", item.CategoryId)
                    .AddParameterIfNotNull("Description", item.Description)
                    .AddParameterIfNotNull("ForRegistered", item.ForRegistered)
                    .AddParameterIfNotNull("IsProfessional", item.IsProfessional)
                    .AddParameterIfNotNull("IsActive", item.IsActive)
                    .AddParameterIfNotNull("IsOnModeration", item.IsOnModeration)
                    .AddParameterIfNotNull("FileLink", item.FileLink)
                    .AddParameterIfNotNull("FileSize", item.FileSize)
                    .AddParameterIfNotNull("FileHash", item.FileHash)
                    .AddParameterIfNotNull("UserGroupId", item.UserGroupId)
                    .AddParameterIfNotNull("Grade", item.Grade)
                    .AddParameterIfNotNull("TrianglesNumber", item.TrianglesNumber)
                    .AddParameterIfNotNull("RemoveFromGroups", item.RemoveFromGroups)
                    .AddParametersIfNotNull("ItemMaterials", item.ItemMaterials)
                    .AddParameterIfNotNull("IsEmptyItemMaterials", !item.ItemMaterials?.Any())
                    .AddParametersIfNotNull("Dimensions", item.Dimensions)
                    .AddParameterIfNotNull("IsEmptyDimensions", !item.Dimensions?.Any())
                    .AddParametersIfNotNull("Tags", item.Tags)
                    .AddParameterIfNotNull("IsEmptyTags", !item.Tags?.Any())
                    .AddParameterIfNotNull("SuggestedVendorName", item.SuggestedVendorName)
                    .AddParameterIfNotNull("IsEmptySuggestedVendorName", item.SuggestedVendorName == string.Empty)
                    .AddParameterIfNotNull("SuggestedCategoryName", item.SuggestedCategoryName)
                    .AddParameterIfNotNull("IsEmptySuggestedCategoryName", item.SuggestedCategoryName == string.Empty)
                    .AddParameterIfNotNull("RejectedDescription", item.RejectedDescription)
                    .AddParameterIfNotNull("IsEmptyRejectedDescription", item.RejectedDescription == string.Empty)
                    .AddParameterIfNotNull("TextureImageDepth", item.TextureImageDepth)
                    .AddParameterIfNotNull("TextureImageWidth", item.TextureImageWidth)
                    .AddParameterIfNotNull("TextureImageHeight", item.TextureImageHeight)
                    .AddParameterIfNotNull("TextureType", item.TextureType)
                    .AddParametersIfNotNull("TextureFileSorts", item.TextureFileSorts)
                    .AddParameterIfNotNull("IsEmptyTextureFileSorts", !item.TextureFileSorts?.Any())
                    .AddParametersIfNotNull("TextureFileNames", item.TextureFileNames)
                    .AddParameterIfNotNull("IsEmptyTextureFileNames", !item.TextureFileNames?.Any())
                    .AddParametersIfNotNull("TextureFileImageDepths", item.TextureFileImageDepths)
                    .AddParameterIfNotNull("IsEmptyTextureFileImageDepths", !item.TextureFileImageDepths?.Any())
                    .AddParametersIfNotNull("TextureFileTypes", item.TextureFileTypes)
                    .AddParameterIfNotNull("IsEmptyTextureFileTypes", !item.TextureFileTypes?.Any())
                    .AddParameterIfNotNull("UnusedValue", 1);

                // Forces multipart/form-data encoding for the request, so the fields go as form
                // parts even in calls that attach no file.
                request.AlwaysMultipartFormData = true;

            }, cancellationToken).ConfigureAwait(false);

            // A null reply has no status to inspect, so it ends in a generic failure.
            if(response is null)
            {
                throw new Exception("File upload failed");
            }

            // Only an "ok" status, matched without regard to case, returns the result.
            if(response.Status.IsEqualsIgnoreCase("ok"))
            {
                return response.Result;
            }

            // This branch uses IsMatchingIgnoreCase, a different helper from the "ok" check above;
            // when it succeeds, the server's Error text is appended to the message.
            if(response.Status.IsMatchingIgnoreCase("error"))
            {
                throw new Exception("File upload failed: " + response.Error);
            }

            // Any other status, such as an empty one, ends here without the server's error text.
            throw new Exception("File upload failed");
        }

        /// <summary>
        /// Sends the same field set as UploadItemAsync to the item's updateModel path, but with
        /// PUT, an optional image and no additional images. The reply is mapped to a result or an
        /// exception in the same way.
        /// </summary>
        [SuppressMessage("ReSharper", "SpecifyStringComparison")]
        public async Task<ItemResponse?> UpdateItemModelAsync(string itemId, ItemUploadRequest item, FileInfo? imageFile, string? token = null, CancellationToken cancellationToken = default)
        {
            // itemId is interpolated into the path, so this call updates the item named there, not
            // one identified in the form fields.
            var response = await SendRequestAsync<ItemUploadResponse>($"api/v1/items/{itemId}/updateModel", Method.Put, token, request =>
            {
                // The IsEmpty companion fields follow the same null, empty and set rules as in
                // UploadItemAsync. Keeping the two field lists identical keeps both endpoints
                // receiving the same form shape.
                request
                    .AddFileIfNotNull("imageFile", imageFile)
                    .AddParameterIfNotNull("Name", item.Name)
                    .AddParameterIfNotNull("EnglishName", item.EnglishName)
                    .AddParameterIfNotNull("Url", item.Url)
                    .AddParameterIfNotNull("IsEmptyUrl", item.Url == string.Empty)
                    .AddParameterIfNotNull("Price", item.Price)
                    .AddParameterIfNotNull("VendorId", item.VendorId)
                    .AddParameterIfNotNull("ItemType", item.ItemType)
                    .AddParameterIfNotNull("ItemForm", item.ItemForm)
                    .AddParameterIfNotNull("ItemRender", item.ItemRender)
                    .AddParameterIfNotNull("ItemMapping", item.ItemMapping)
                    .AddParameterIfNotNull("CategoryId", item.CategoryId)
                    .AddParameterIfNotNull("Description", item.Description)
                    .AddParameterIfNotNull("ForRegistered", item.ForRegistered)
                    .AddParameterIfNotNull("IsProfessional", item.IsProfessional)
                    .AddParameterIfNotNull("IsActive", item.IsActive)
                    .AddParameterIfNotNull("IsOnModeration", item.IsOnModeration)
                    .AddParameterIfNotNull("FileLink", item.FileLink)
                    .AddParameterIfNotNull("FileSize", item.FileSize)
                    .AddParameterIfNotNull("FileHash", item.FileHash)
                    .AddParameterIfNotNull("UserGroupId", item.UserGroupId)
                    .AddParameterIfNotNull("Grade", item.Grade)
                    .AddParameterIfNotNull("TrianglesNumber", item.TrianglesNumber)
                    .AddParameterIfNotNull("RemoveFromGroups", item.RemoveFromGroups)
                    .AddParametersIfNotNull("ItemMaterials", item.ItemMaterials)
                    .AddParameterIfNotNull("IsEmptyItemMaterials", !item.ItemMaterials?.Any())
                    .AddParametersIfNotNull("Dimensions", item.Dimensions)
                    .AddParameterIfNotNull("IsEmptyDimensions", !item.Dimensions?.Any())
                    .AddParametersIfNotNull("Tags", item.Tags)
                    .AddParameterIfNotNull("IsEmptyTags", !item.Tags?.Any())
                    .AddParameterIfNotNull("SuggestedVendorName", item.SuggestedVendorName)
                    .AddParameterIfNotNull("IsEmptySuggestedVendorName", item.SuggestedVendorName == string.Empty)
                    .AddParameterIfNotNull("SuggestedCategoryName", item.SuggestedCategoryName)
                    .AddParameterIfNotNull("IsEmptySuggestedCategoryName", item.SuggestedCategoryName == string.Empty)
                    .AddParameterIfNotNull("RejectedDescription", item.RejectedDescription)
                    .AddParameterIfNotNull("IsEmptyRejectedDescription", item.RejectedDescription == string.Empty)
                    .AddParameterIfNotNull("TextureImageDepth", item.TextureImageDepth)
                    .AddParameterIfNotNull("TextureImageWidth", item.TextureImageWidth)
                    .AddParameterIfNotNull("TextureImageHeight", item.TextureImageHeight)
                    .AddParameterIfNotNull("TextureType", item.TextureType)
                    .AddParametersIfNotNull("TextureFileSorts", item.TextureFileSorts)
                    .AddParameterIfNotNull("IsEmptyTextureFileSorts", !item.TextureFileSorts?.Any())
                    .AddParametersIfNotNull("TextureFileNames", item.TextureFileNames)
                    .AddParameterIfNotNull("IsEmptyTextureFileNames", !item.TextureFileNames?.Any())
                    .AddParametersIfNotNull("TextureFileImageDepths", item.TextureFileImageDepths)
                    .AddParameterIfNotNull("IsEmptyTextureFileImageDepths", !item.TextureFileImageDepths?.Any())
                    .AddParametersIfNotNull("TextureFileTypes", item.TextureFileTypes)
                    .AddParameterIfNotNull("IsEmptyTextureFileTypes", !item.TextureFileTypes?.Any())
                    .AddParameterIfNotNull("UnusedValue", 1);

                // Needed here in particular because imageFile may be null, which would otherwise
                // leave a request with form fields and no file.
                request.AlwaysMultipartFormData = true;

            }, cancellationToken).ConfigureAwait(false);

            // Same null handling as the upload path.
            if(response is null)
            {
                throw new Exception("File upload failed");
            }

            // Only an "ok" status, compared without regard to case, returns Result.
            if(response.Status.IsEqualsIgnoreCase("ok"))
            {
                return response.Result;
            }

            // As in UploadItemAsync, the server's Error text is added only for a status that
            // passes this check.
            if(response.Status.IsMatchingIgnoreCase("error"))
            {
                throw new Exception("File upload failed: " + response.Error);
            }

            // Other statuses raise a generic failure without the server's error text.
            throw new Exception("File upload failed");
        }

        /// <summary>
        /// PUT that carries only the item data files under one form name; AlwaysMultipartFormData
        /// is not set, so encoding is left to the request's defaults. The reply is mapped to a
        /// result or an exception in the same way as the other uploads, with item-data wording.
        /// </summary>
        public async Task<ItemResponse?> UploadItemDataAsync(string itemId, ICollection<FileInfo> itemDataFiles, string? token = null, CancellationToken cancellationToken = default)
        {
            var response = await SendRequestAsync<ItemUploadResponse>($"api/v1/items/{itemId}/uploadItemData", Method.Put, token, request =>
            {
                request
                    .AddFilesIfNotNull("itemDataFiles", itemDataFiles);

            }, cancellationToken).ConfigureAwait(false);

            // A null reply raises the generic item-data failure.
            if(response is null)
            {
                throw new Exception("Item data upload failed");
            }

            // An "ok" status returns Result, which may be null.
            if(response.Status.IsEqualsIgnoreCase("ok"))
            {
                return response.Result;
            }

            // The server's Error text is included only in this branch.
            if(response.Status.IsMatchingIgnoreCase("error"))
            {
                throw new Exception("Item data upload failed: " + response.Error);
            }

            // Any unrecognised status ends here.
            throw new Exception("Item data upload failed");
        }

        /// <summary>
        /// Replaces the additional images through PUT, using the same additionalImageFiles form
        /// name that UploadItemAsync uses.
        /// </summary>
        public async Task<ItemResponse?> UpdateAdditionalImagesAsync(string itemId, ICollection<FileInfo> additionalImages, string? token = null, CancellationToken cancellationToken = default)
        {
            var response = await SendRequestAsync<ItemUploadResponse>($"api/v1/items/{itemId}/updateAdditionalImages", Method.Put, token, request =>
            {
                request
                    .AddFilesIfNotNull("additionalImageFiles", additionalImages);

            }, cancellationToken).ConfigureAwait(false);

            // A null reply raises the generic additional-images failure.
            if(response is null)
            {
                throw new Exception("Additional images upload failed");
            }

            // An "ok" status returns Result.
            if(response.Status.IsEqualsIgnoreCase("ok"))
            {
                return response.Result;
            }

            // Only this branch adds the server's Error text.
            if(response.Status.IsMatchingIgnoreCase("error"))
            {
                throw new Exception("Additional images upload failed: " + response.Error);
            }

            // Any other status raises the generic failure.
            throw new Exception("Additional images upload failed");
        }

        /// <summary>
        /// categoryId is a non-nullable int here, so it is always passed along with the model name;
        /// the server's answer comes back in the wrapper without further checks.
        /// </summary>
        public Task<Response<ItemExistResponse>> IsItemExistAsync(string modelName, int categoryId, string? token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ItemExistResponse>>("api/v1/items/IsModelExist", Method.Get, token, request => request
                .AddQueryParameterIfNotNull("modelName", modelName)
                .AddQueryParameterIfNotNull("categoryId", categoryId), cancellationToken);
        }

        /// <summary>
        /// The non-generic Response is used because the delete reply carries no typed payload.
        /// </summary>
        public Task<Response> DeleteItemAsync(string itemId, string? token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response>($"api/v1/items/{itemId}", Method.Delete, token, cancellationToken);
        }

        /// <summary>
        /// Reads the current voting state for the item named in the path.
        /// </summary>
        public Task<Response<ItemVotingStatusResponse>> GetVotingStatusAsync(string itemId, string? token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ItemVotingStatusResponse>>($"api/v1/items/{itemId}/voting", Method.Get, token, cancellationToken);
        }

        /// <summary>
        /// Unlike the other calls, this one sends its data as a request body rather than as query
        /// or form parameters, and it returns the voting state from the reply.
        /// </summary>
        public Task<Response<ItemVotingStatusResponse>> VoteAsync(string itemId, ItemVoteRequest itemVoteRequest, string? token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ItemVotingStatusResponse>>($"api/v1/items/{itemId}/vote", Method.Post, token, request =>
            {
                // RestSharp's AddBody serializes the whole vote request object as the body of the
                // POST.
                request.AddBody(itemVoteRequest);
            }, cancellationToken);
        }
    }
}
