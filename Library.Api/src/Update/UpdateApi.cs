/*
 * Asks the server for update information. UpdateApi reuses ApiBase's request sending and its
 * shared base URL provider and error handler, and issues a single GET to the api/v1/update path.
 */
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.BaseUrl;
using Library.Api.Update.Responses;
using Library.Infrastructure;
using RestSharp;
using Library.Api.Extensions;

namespace Library.Api.Update
{
    public class UpdateApi : ApiBase, IUpdateApi
    {
        public UpdateApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler)
            : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<UpdateResponse> GetUpdateInfoAsync(string email, CancellationToken cancellationToken = default)
        {
            const string url = "api/v1/update";

            // The request is sent with token null, and email is passed through
            // AddQueryParameterIfNotNull under the name email.
            return SendRequestAsync<UpdateResponse>(url, Method.Get, token: null, setRequestParams: request => request
                .AddQueryParameterIfNotNull("email", email), cancellationToken: cancellationToken);
        }
    }
}
