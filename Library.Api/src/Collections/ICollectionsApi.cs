/*
 * Collection operations keyed by an int collection id, each requiring a token and returning the
 * Response envelope. Item-level calls also take a string item id.
 */
using Library.Api.Base;
using Library.Api.Collections.Requests;
using Library.Api.Collections.Responses;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Collections
{
    public interface ICollectionsApi
    {
        Task<Response<IReadOnlyCollection<CollectionResponse>>> GetCollectionsAsync(string token, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> GetCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// The info variants return CollectionInfoResponse instead of the full CollectionResponse,
        /// either for all collections or for one.
        /// </summary>
        Task<Response<IReadOnlyCollection<CollectionInfoResponse>>> GetCollectionsInfoAsync(string token, CancellationToken cancellationToken = default);

        Task<Response<CollectionInfoResponse>> GetCollectionInfoAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Add and edit both take a CollectionRequest body; edit also needs the id of the
        /// collection to change.
        /// </summary>
        Task<Response<CollectionResponse>> AddCollectionAsync(string token, CollectionRequest collection, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> EditCollectionAsync(string token, int collectionId, CollectionRequest collection, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletion returns the untyped Response, so only Status and Error carry the outcome;
        /// DeleteAccessCollectionAsync does the same.
        /// </summary>
        Task<Response> DeleteCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Share, access and copy operations take only the collection id; apart from
        /// DeleteAccessCollectionAsync, they return a CollectionResponse.
        /// </summary>
        Task<Response<CollectionResponse>> AddShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> DeleteShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> AddAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        Task<Response> DeleteAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> AddCopyCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Adding an item returns a single CollectionItemResponse, while both removal calls below
        /// return the whole CollectionResponse.
        /// </summary>
        Task<Response<CollectionItemResponse>> AddItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> DeleteItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default);

        Task<Response<CollectionResponse>> DeleteAllItemsCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default);
    }
}
