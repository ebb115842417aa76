/*
 * Wraps a remote collections API in a service whose methods return a TryResult, so connectivity,
 * server and transport failures reach callers as failed results rather than thrown exceptions.
 * Every public method follows the same path: check connectivity, call the matching API method,
 * treat an error status or a non-empty error text as failure, and otherwise map the payload to
 * DTOs with ToDto. Exceptions from the API call go through one private helper that separates a
 * not-found HTTP response from all other failures. The only state is the two injected
 * dependencies, which are read-only after construction, so the service itself imposes no call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Collections;
using Library.Api.Collections.Requests;
using Library.Api.Collections.Responses;
using Library.Domain.DTO;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Exceptions;
using Library.Services.Extensions;
using Library.Services.Network;

namespace Library.Services.Collections;

/// <summary>
/// Each method takes the caller's token as a parameter and keeps nothing per user, so one instance
/// can serve different tokens.
/// </summary>
public class CollectionsService: ICollectionsService
{
    /// <summary>
    /// Every request goes through this API. If it were null, the NullReferenceException would be
    /// raised inside a try block and come back as the general failure, not as an exception.
    /// </summary>
    private readonly ICollectionsApi _collectionsApi;
    /// <summary>
    /// This is read outside every try block. If it were null, or if GetIsConnectedAsync threw, the
    /// exception would reach the caller unconverted.
    /// </summary>
    private readonly INetworkCheckService _networkCheckService;

    /// <summary>
    /// The constructor stores both dependencies without validating them, so a missing dependency is
    /// only noticed on the first call.
    /// </summary>
    public CollectionsService(ICollectionsApi collectionsApi, INetworkCheckService networkCheckService)
    {
        _collectionsApi = collectionsApi;
        _networkCheckService = networkCheckService;
    }
    
    /// <summary>
    /// A success holds an array of mapped collections. An empty server list gives an empty array
    /// with a successful result, not a failure.
    /// </summary>
    public async Task<TryResult<IReadOnlyCollection<CollectionDto>>> GetCollectionsAsync(string token, CancellationToken cancellationToken = default)
    {
        // This check runs before any request and is not given the cancellation token. When it
        // reports no connection, the API is never called and the caller gets a
        // CollectionsServiceException with a fixed message.
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            // Cancellation surfaces here as an exception, which the catch block turns into the
            // general failure result instead of rethrowing it.
            var response = await _collectionsApi.GetCollectionsAsync(token, cancellationToken).ConfigureAwait(false);
            // Either condition is enough to fail. A non-error status that still carries error text
            // fails, and so does an error status with null text. For example, Status Error with
            // Error null gives the message "Retrieve collections error: [Error] " with nothing
            // after the bracket.
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            // ToArray materialises the projection here, so ToDto runs for every element inside the
            // try block. A null Result makes Select throw ArgumentNullException, which becomes the
            // general failure.
            return response.Result.Select(i => i.ToDto()).ToArray();
        }
        catch(Exception ex)
        {
            // The helper returns the non-generic TryResult, which this method then returns as
            // TryResult of the collection type.
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This is a single-collection version of the list call, with the same connectivity check,
    /// failure rule and exception handling. It also uses the same error-message text.
    /// </summary>
    public async Task<TryResult<CollectionDto>> GetCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.GetCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            // ToDto is called directly on Result, so whatever it does with a null payload decides
            // what this method returns.
            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This method follows the list pattern above but returns CollectionInfoDto items from the info
    /// endpoint. An empty list from the server is still a success.
    /// </summary>
    public async Task<TryResult<IReadOnlyCollection<CollectionInfoDto>>> GetCollectionsInfoAsync(string token, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.GetCollectionsInfoAsync(token, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            // As in the list call, the array is built inside the try block, so mapping failures
            // are also converted into failed results.
            return response.Result.Select(i => i.ToDto()).ToArray();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This is the single-item form of the info call, keyed by collection id.
    /// </summary>
    public async Task<TryResult<CollectionInfoDto>> GetCollectionInfoAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.GetCollectionInfoAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }

    /// <summary>
    /// The new name is sent as-is, with no check for null or empty text. The server's answer alone
    /// decides success, and a success carries the collection the server returns.
    /// </summary>
    public async Task<TryResult<CollectionDto>> AddCollectionAsync(string token, string collectionName, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            // A new CollectionRequest is built per call, and only its Name is set.
            var response = await _collectionsApi.AddCollectionAsync(token, new CollectionRequest{Name = collectionName}, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This method works like AddCollectionAsync but targets an existing id. It returns the
    /// collection as the server reports it after the edit.
    /// </summary>
    public async Task<TryResult<CollectionDto>> EditCollectionAsync(string token, int collectionId, string collectionName, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            // The id travels as its own argument, separate from the request body, which again
            // carries only the name.
            var response = await _collectionsApi.EditCollectionAsync(token, collectionId, new CollectionRequest{Name = collectionName}, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This method returns the non-generic TryResult because there is no payload to map.
    /// </summary>
    public async Task<TryResult> DeleteCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.DeleteCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            // Any payload in the response is ignored here. Success depends only on the status and
            // error checks above.
            return TryResult.Success;
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This method follows the shared pattern for the share endpoint and returns the updated
    /// collection. DeleteShareCollectionAsync below is its counterpart and also returns a
    /// collection.
    /// </summary>
    public async Task<TryResult<CollectionDto>> AddShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.AddShareCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    public async Task<TryResult<CollectionDto>> DeleteShareCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.DeleteShareCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// On success it returns the mapped collection. Its counterpart, DeleteAccessCollectionAsync,
    /// returns no payload.
    /// </summary>
    public async Task<TryResult<CollectionDto>> AddAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.AddAccessCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// Like DeleteCollectionAsync, success here carries no data, only the outcome.
    /// </summary>
    public async Task<TryResult> DeleteAccessCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.DeleteAccessCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            // The response's Result is not read, so even a null payload counts as success here.
            return TryResult.Success;
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// On success, this returns the mapped result of the copy request rather than the collection
    /// identified by the id passed in.
    /// </summary>
    public async Task<TryResult<CollectionDto>> AddCopyCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.AddCopyCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }

    /// <summary>
    /// This is the only method that maps the server result to CollectionItemDto. The item id is
    /// passed to the API as a string, unchecked.
    /// </summary>
    public async Task<TryResult<CollectionItemDto>> AddItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.AddItemCollectionAsync(token, collectionId, itemId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// Removing an item returns the whole collection, not the item.
    /// </summary>
    public async Task<TryResult<CollectionDto>> DeleteItemCollectionAsync(string token, int collectionId, string itemId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.DeleteItemCollectionAsync(token, collectionId, itemId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// This is the same flow as DeleteItemCollectionAsync without an item id. The caller receives
    /// the collection returned after the clear.
    /// </summary>
    public async Task<TryResult<CollectionDto>> DeleteAllItemsCollectionAsync(string token, int collectionId, CancellationToken cancellationToken = default)
    {
        if (!await _networkCheckService.GetIsConnectedAsync().ConfigureAwait(false))
        {
            return new CollectionsServiceException("Network connection error.").ToFailedTryResult();
        }

        try
        {
            var response = await _collectionsApi.DeleteAllItemsCollectionAsync(token, collectionId, cancellationToken).ConfigureAwait(false);
            if(response.Status == Api.Base.ResponseStatus.Error || !response.Error.IsNullOrEmpty())
            {
                return new CollectionsServiceException($"Retrieve collections error: [{response.Status}] {response.Error}").ToFailedTryResult();
            }

            return response.Result.ToDto();
        }
        catch(Exception ex)
        {
            return ConvertExceptionToFailedTryResult(ex);
        }
    }
    
    /// <summary>
    /// Every public method sends the exceptions it catches here, so changes to error classification
    /// belong in this one method.
    /// </summary>
    private static TryResult ConvertExceptionToFailedTryResult(Exception exception)
    {
        // Only a SendRequestException whose StatusCode is NotFound takes this branch. Every other
        // exception type or status code falls through to the general failure below.
        if(exception is SendRequestException {StatusCode: HttpStatusCode.NotFound})
        {
            // The original exception is kept as the inner exception, so callers can still reach
            // the HTTP details through the not-found result.
            return new CollectionsServiceNotFoundException("Collection not found", exception).ToFailedTryResult();
        }

        // This catch-all covers timeouts, cancellation, mapping errors and non-404 HTTP failures
        // alike. Each one is wrapped with the same message and keeps the cause as the inner
        // exception.
        return new CollectionsServiceException("Can't retrieve collections from server", exception).ToFailedTryResult();
    }
}
