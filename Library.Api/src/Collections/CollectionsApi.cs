/*
 * Maps each collection operation to one call of the inherited SendRequestAsync. The path is built
 * from the collection id, plus the item id for item calls, and the HTTP verb picks the action, so
 * POST and DELETE on /share, /access or /{itemId} add and remove the same thing. Reads and
 * bodiless actions use the overload without a request callback. Create and edit attach a
 * CollectionRequest body, and the item add and three of the deletes set an isReturnCollection
 * query flag. Every method takes a token with no default and forwards the cancellation token
 * unchanged.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.BaseUrl;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.Collections.Responses;
using Library.Api.Collections.Requests;

using RestSharp;

namespace Library.Api.Collections
{
    public class CollectionsApi : ApiBase, ICollectionsApi
    {
        public CollectionsApi(
            IBaseUrlProvider baseUrlProvider,
            IRequestErrorHandler requestErrorHandler) :
            base(baseUrlProvider, requestErrorHandler)
        {
        }

        /// <summary>
        /// Requests the list of full CollectionResponse objects. GetCollectionsInfoAsync calls the
        /// /info route instead and gets only Id and UpdatedAt per collection, which is the lighter
        /// call when only change times matter.
        /// </summary>
        public Task<Response<IReadOnlyCollection<CollectionResponse>>> GetCollectionsAsync(string token,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<CollectionResponse>>>(
                "api/v1/collections",
                Method.Get,
                token,
                cancellationToken);
        }

        /// <summary>
        /// For example, collectionId 42 gives api/v1/collections/42, the same path that
        /// EditCollectionAsync patches and DeleteCollectionAsync deletes.
        /// </summary>
        public Task<Response<CollectionResponse>> GetCollectionAsync(string token, int collectionId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}",
                Method.Get,
                token,
                cancellationToken);
        }

        public Task<Response<IReadOnlyCollection<CollectionInfoResponse>>> GetCollectionsInfoAsync(string token,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<CollectionInfoResponse>>>(
                "api/v1/collections/info",
                Method.Get,
                token,
                cancellationToken);
        }

        public Task<Response<CollectionInfoResponse>> GetCollectionInfoAsync(string token, int collectionId,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionInfoResponse>>(
                $"api/v1/collections/{collectionId}/info",
                Method.Get,
                token,
                cancellationToken);
        }
        
        /// <summary>
        /// RestSharp serializes the CollectionRequest, whose only member is Name, as the body of a
        /// POST to the list path. The reply is read as a single CollectionResponse.
        /// </summary>
        public Task<Response<CollectionResponse>> AddCollectionAsync(string token, CollectionRequest collection,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                "api/v1/collections",
                Method.Post,
                token,
                request =>
                {
                    request.AddBody(collection);
                },
                cancellationToken);
        }

        /// <summary>
        /// Uses PATCH with the same CollectionRequest body as creation, so Name is the only field
        /// this client can change on an existing collection.
        /// </summary>
        public Task<Response<CollectionResponse>> EditCollectionAsync(string token, int collectionId, CollectionRequest collection,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}",
                Method.Patch,
                token,
                request =>
                {
                    request.AddBody(collection);
                },    
                cancellationToken);
        }

        /// <summary>
        /// Like DeleteAccessCollectionAsync, this reads back a plain Response with no payload and
        /// sends no isReturnCollection flag.
        /// </summary>
        public Task<Response> DeleteCollectionAsync(string token, int collectionId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response>(
                $"api/v1/collections/{collectionId}",
                Method.Delete,
                token,
                cancellationToken);
        }

        /// <summary>
        /// Share, access and copy are each a bodiless POST to a sub-path of the collection, read
        /// back as a CollectionResponse.
        /// </summary>
        public Task<Response<CollectionResponse>> AddShareCollectionAsync(string token, int collectionId,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/share",
                Method.Post,
                token,
                cancellationToken);
        }

        public Task<Response<CollectionResponse>> DeleteShareCollectionAsync(string token, int collectionId,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/share",
                Method.Delete,
                token,
                request =>
                {
                    // bool.ToString() yields "True" with a capital T, so the query carries
                    // isReturnCollection=True. The flag appears only on calls whose result type
                    // includes a collection: this one, the item add and the item deletes.
                    request.AddQueryParameter("isReturnCollection", true.ToString());
                },    
                cancellationToken);
        }

        public Task<Response<CollectionResponse>> AddAccessCollectionAsync(string token, int collectionId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/access",
                Method.Post,
                token,
                cancellationToken);
        }

        /// <summary>
        /// Removing access returns a plain Response, whereas granting it through
        /// AddAccessCollectionAsync returns a CollectionResponse.
        /// </summary>
        public Task<Response> DeleteAccessCollectionAsync(string token, int collectionId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response>(
                $"api/v1/collections/{collectionId}/access",
                Method.Delete,
                token,
                cancellationToken);
        }

        public Task<Response<CollectionResponse>> AddCopyCollectionAsync(string token, int collectionId,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/copy",
                Method.Post,
                token,
                cancellationToken);
        }

        /// <summary>
        /// itemId is placed into the path as given, with no escaping in this method, so it sits at
        /// the same path depth as the share, access, copy, info and items sub-paths. The result is
        /// a CollectionItemResponse, which carries a Collection property.
        /// </summary>
        public Task<Response<CollectionItemResponse>> AddItemCollectionAsync(string token, int collectionId, string itemId,
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionItemResponse>>(
                $"api/v1/collections/{collectionId}/{itemId}",
                Method.Post,
                token,
                request =>
                {
                    request.AddQueryParameter("isReturnCollection", true.ToString());
                },
                cancellationToken);
        }

        public Task<Response<CollectionResponse>> DeleteItemCollectionAsync(string token, int collectionId, string itemId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/{itemId}",
                Method.Delete,
                token,
                request =>
                {
                    request.AddQueryParameter("isReturnCollection", true.ToString());
                },
                 cancellationToken);
        }

        /// <summary>
        /// Targets the fixed items sub-path rather than one item id, and like the single-item
        /// delete it sends the return-collection query flag.
        /// </summary>
        public Task<Response<CollectionResponse>> DeleteAllItemsCollectionAsync(string token, int collectionId, 
            CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<CollectionResponse>>(
                $"api/v1/collections/{collectionId}/items",
                Method.Delete,
                token,
                request =>
                {
                    request.AddQueryParameter("isReturnCollection", true.ToString());
                },    
                cancellationToken);
        }
    }
}
