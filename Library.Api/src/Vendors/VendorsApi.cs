/*
 * Fetches the vendor list through ApiBase's shared request path. The type argument to
 * SendRequestAsync is wrapped in Response<>, unlike UpdateApi, which passes its response class
 * bare.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Vendors.Responses;
using Library.Infrastructure;
using RestSharp;

namespace Library.Api.Vendors
{
    public class VendorsApi : ApiBase, IVendorsApi
    {
        public VendorsApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler)
            : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<Response<IReadOnlyCollection<VendorResponse>>> GetVendorsAsync(string token = null, CancellationToken cancellationToken = default)
        {
            // token defaults to null, so callers may omit it; whatever is given goes straight to
            // SendRequestAsync along with the cancellation token.
            return SendRequestAsync<Response<IReadOnlyCollection<VendorResponse>>>("api/v1/vendors", Method.Get, token: token, cancellationToken: cancellationToken);
        }   
    }
}
