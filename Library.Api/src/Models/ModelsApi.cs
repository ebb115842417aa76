/*
 * Fetches a JSON manifest for a named model with a GET to updates/{name}.json, sent through the
 * request method inherited from ApiBase and read as a ModelResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.BaseUrl;
using Library.Api.Models.Responses;
using RestSharp;

namespace Library.Api.Models
{
    public class ModelsApi : ApiBase, IModelsApi
    {
        public ModelsApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler) 
            : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<ModelResponse> GetManifestAsync(string name, CancellationToken cancellationToken = default)
        {
            // The name goes into the path as it is, so "core" gives updates/core.json.
            var resource = $"updates/{name}.json";
            const Method method = Method.Get;

            // The null third argument is the slot where PurchasesApi passes its token.
            return SendRequestAsync<ModelResponse>(resource, method, null, cancellationToken);
        }
    }
}
