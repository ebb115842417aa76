/*
 * Sends REST calls to a base address resolved once per instance from an IBaseUrlProviderBase,
 * building one shared RestClient on first use under an async lock. Each request carries the API
 * key header, an optional JWT authenticator and any caller-supplied parameters. A successful call
 * returns the deserialized body. Any failure becomes a SendRequestException, which is first passed
 * to the IRequestErrorHandler and then thrown to the caller.
 */
using Library.Api.BaseUrl;
using Library.Common;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Nito.AsyncEx;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Abstract
{
    public abstract class ApiBase
    {
        private static readonly string ApiKey = ConfigurationTokens.ApiKey;
        /// <summary>
        /// Read once when the type initializes; for example, a setting of 30 seconds becomes 30000
        /// milliseconds for the client's MaxTimeout.
        /// </summary>
        private static readonly int ApiTimeoutInMilliseconds = (int)TimeSpan.FromSeconds(ConfigurationTokens.ApiTimeoutInSeconds).TotalMilliseconds;

        private readonly IBaseUrlProviderBase _baseUrlProvider;
        private readonly IRequestErrorHandler _requestErrorHandler;
        private readonly AsyncLock _asyncLock;
        private RestClient _restClient;

        protected ApiBase(IBaseUrlProviderBase baseUrlProvider, IRequestErrorHandler requestErrorHandler)
        {
            _baseUrlProvider = baseUrlProvider;
            _requestErrorHandler = requestErrorHandler;
            _asyncLock = new AsyncLock();
        }

        protected Task<TResult> SendRequestAsync<TResult>(string resource, Method method, string token, CancellationToken cancellationToken)
        {
            return SendRequestAsync<TResult>(resource, method, token, null, cancellationToken);
        }

        protected async Task<TResult> SendRequestAsync<TResult>(string resource, Method method, string token, Action<RestRequest> setRequestParams, CancellationToken cancellationToken)
        {
            var restClient = await GetRestClientAsync().ConfigureAwait(false);

            var request = new RestRequest(resource, method);
            if (!token.IsNullOrWhiteSpace())
            {
                request.Authenticator = new JwtAuthenticator(token);
            }

            // Runs after the authenticator is set, so callers can add query, body or header
            // parameters on top of it; a null delegate skips this step.
            setRequestParams?.Invoke(request);

            var response = await restClient.ExecuteAsync<TResult>(request, cancellationToken).ConfigureAwait(false);

            if (response.IsSuccessful)
            {
                return response.Data;
            }

            var headers = response.Headers.EmptyIfNull().ToLookup(h => h.Name, h => (object)h.Value);
            var exception = new SendRequestException<TResult>(response.ResponseUri, response.Content, response.StatusCode, headers, response.Data);

            // The handler sees the failure before the caller does; if Handle itself throws, that
            // exception propagates instead of this one.
            _requestErrorHandler.Handle(exception);

            throw exception;
        }

        private async Task<RestClient> GetRestClientAsync()
        {
            if (!(_restClient is null))
            {
                return _restClient;
            }

            // The second null check inside the lock stops concurrent first callers from each
            // building a client. If GetBaseUrlAsync throws, _restClient stays null and the next
            // request retries the lookup.
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                if (!(_restClient is null))
                {
                    return _restClient;
                }

                var baseUrl = await _baseUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);

                _restClient = new RestClient(
                    baseUrl,
                    configureRestClient: options =>
                    {
                        // Makes a body that cannot be deserialized count as an unsuccessful
                        // response, so it takes the SendRequestException path below.
                        options.FailOnDeserializationError = true;
                        options.MaxTimeout = ApiTimeoutInMilliseconds;
                    },
                    configureDefaultHeaders: headers => headers.Add("X-API-KEY", ApiKey),
                    configureSerialization: config => config.UseSerializer(() => new JsonNetSerializer()));

                return _restClient;
            }
        }
    }
}
