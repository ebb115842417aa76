using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.Subscriptions.Responses;
using RestSharp;

namespace Library.Api.Subscriptions
{
    public class SubscriptionsApi : ApiBase, ISubscriptionsApi
    {
        public SubscriptionsApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler)
            : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<Response<SubscriptionResponse>> GetActiveSubscriptionAsync(string token, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscriptionResponse>>("api/v1/subscriptions", Method.Get, token, cancellationToken);
        }

        public Task<Response<SubscribeResponse>> SubscribeAsync(string token, int tariffId, int tariffTermId, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscribeResponse>>("api/v1/subscriptions/subscribe", Method.Post, token, request => request
                .AddQueryParameterIfNotNull("tariffId", tariffId)
                .AddQueryParameterIfNotNull("tariffTermId", tariffTermId), cancellationToken);
        }

        public Task<Response<IReadOnlyCollection<TariffResponse>>> GetTariffsAsync(CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<IReadOnlyCollection<TariffResponse>>>("api/v1/subscriptions/tariffs", Method.Get, null, cancellationToken);
        }

        public Task<Response<SubscribeDiscountResponse>> GetDiscountAsync(string token, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<SubscribeDiscountResponse>>("api/v1/subscriptions/discount", Method.Get, token, cancellationToken);
        }
    }
}
