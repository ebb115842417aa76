/*
 * Item contract covering listing, search, single-item lookups, link keys, drops, uploads,
 * existence checks, deletion and voting. Most calls take an optional token and return the Response
 * envelope. The upload and update calls return ItemResponse directly.
 */
using Library.Api.Base;
using Library.Api.Items.Requests;
using Library.Api.Items.Responses;
using Library.Api.Subscriptions.Responses;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Items
{
    public interface IItemsApi
    {
        Task<Response<InfoResponse>> GetInfoAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes the same optional token and category filter as GetInfoAsync and GetOwnedAsync,
        /// plus a required page number.
        /// </summary>
        Task<Response<IReadOnlyCollection<ItemResponse>>> GetPartAsync(int page, string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        Task<Response<IReadOnlyCollection<ItemResponse>>> GetOwnedAsync(string token = default, int? categoryId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// All search filters are optional: category id, query text and an array of color indexes.
        /// </summary>
        Task<Response<IReadOnlyCollection<ItemSearchResponse>>> SearchAsync(string token = default, int? categoryId = default, string searchQuery = default, int[] colorIndexes = default, CancellationToken cancellationToken = default);

        Task<Response<ItemResponse>> GetItemAsync(string id, string token = default, CancellationToken cancellationToken = default);

        Task<Response<ItemTagsResponse>> GetItemTagsAsync(string id, string token = default, CancellationToken cancellationToken = default);

        Task<Response<ItemModelResponse>> GetItemLinkAsync(string id, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Link creation takes no item id, only the token. Deletion takes the key string, and both
        /// return a string result.
        /// </summary>
        Task<Response<string>> CreateItemLinkAsync(string token = default, CancellationToken cancellationToken = default);

        Task<Response<string>> DeleteItemLinkAsync(string key, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// The three drop calls share one shape: a string item id in, a SubscriptionResponse out.
        /// </summary>
        Task<Response<SubscriptionResponse>> PostDropItemAsync(string id, string token = default, CancellationToken cancellationToken = default);

        Task<Response<SubscriptionResponse>> PostDropFreeItemAsync(string id, string token = default, CancellationToken cancellationToken = default);

        Task<Response<SubscriptionResponse>> PostDropPaidItemAsync(string id, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// The main image is required and the additional images are optional. Unlike the calls
        /// above, the result is a bare ItemResponse with no Status or Error.
        /// </summary>
        Task<ItemResponse> UploadItemAsync(ItemUploadRequest item, FileInfo imageFile, ICollection<FileInfo> additionalImageFiles = default, string token = default, CancellationToken cancellationToken = default);

        Task<ItemResponse> UpdateItemModelAsync(string itemId, ItemUploadRequest item, FileInfo imageFile, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Data files and additional images each take an existing item id and a collection of
        /// FileInfo.
        /// </summary>
        Task<ItemResponse> UploadItemDataAsync(string itemId, ICollection<FileInfo> itemDataFiles, string token = null, CancellationToken cancellationToken = default);

        Task<ItemResponse> UpdateAdditionalImagesAsync(string itemId, ICollection<FileInfo> additionalImages, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Existence is checked by model name within an int category id, not by item id.
        /// </summary>
        Task<Response<ItemExistResponse>> IsItemExistAsync(string modelName, int categoryId, string token = default, CancellationToken cancellationToken = default);

        Task<Response> DeleteItemAsync(string itemId, string token = default, CancellationToken cancellationToken = default);

        Task<Response<ItemVotingStatusResponse>> GetVotingStatusAsync(string itemId, string token = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Voting takes an ItemVoteRequest and returns the same ItemVotingStatusResponse shape as
        /// GetVotingStatusAsync.
        /// </summary>
        Task<Response<ItemVotingStatusResponse>> VoteAsync(string itemId, ItemVoteRequest itemVoteRequest, string token = default, CancellationToken cancellationToken = default);
    }
}
