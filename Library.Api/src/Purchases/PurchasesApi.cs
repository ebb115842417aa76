/*
 * Reads a user's active purchases and posts a purchase of several items, passing the caller's
 * token to the request method inherited from ApiBase. Both methods return the payload inside a
 * Response wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.Purchases.Responses;
using Library.Infrastructure.Extensions;
using RestSharp;

namespace Library.Api.Purchases
{
    public class PurchasesApi : ApiBase, IPurchasesApi
    {
        public PurchasesApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler) : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<Response<IReadOnlyCollection<PurchaseResponse>>> GetActivePurchasesAsync(string token, CancellationToken cancellationToken = default)
        {
            const string resource = "api/v1/purchases";
            const Method method = Method.Get;

            return SendRequestAsync<Response<IReadOnlyCollection<PurchaseResponse>>>(resource, method, token, cancellationToken);
        }

        public Task<Response<BuyResponse>> PurchaseAsync(string token, IEnumerable<string> itemIds, CancellationToken cancellationToken = default)
        {
            const string resource = "api/v1/purchases/purchase";
            const Method method = Method.Post;

            return SendRequestAsync<Response<BuyResponse>>(resource, method, token,
                request =>
                {
                    // Each id is sent as an indexed query parameter. For example, ["a", "b"] gives
                    // itemIds[0]=a and itemIds[1]=b. An empty sequence adds none. The sequence is
                    // only enumerated when SendRequestAsync runs this callback.
                    itemIds.Select((id, i) => (string.Format("itemIds[{0}]", i), id))
                        .ForEach(pair => request.AddQueryParameterIfNotNull(pair.Item1, pair.id));
                }, cancellationToken);
        }
    }
}
