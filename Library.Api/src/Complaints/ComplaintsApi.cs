/*
 * Wraps the complaint endpoints: each method interpolates the item id into the route and hands it,
 * with the HTTP verb and an optional token, to the inherited SendRequestAsync, which returns a
 * typed Response. AddAsync posts a ComplaintRequest built from the type code and description, and
 * GetAsync sends a plain GET.
 */
using System.Threading;
using System.Threading.Tasks;

using Library.Api.BaseUrl;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.Complaints.Requests;
using Library.Api.Complaints.Responses;

using RestSharp;

namespace Library.Api.Complaints
{
    public class ComplaintsApi : ApiBase, IComplaintsApi
    {
        /// <summary>
        /// Both dependencies pass unchanged to ApiBase; this class keeps no state of its own.
        /// </summary>
        public ComplaintsApi(
            IBaseUrlProvider baseUrlProvider,
            IRequestErrorHandler requestErrorHandler) :
            base(baseUrlProvider, requestErrorHandler)
        {
        }

        /// <summary>
        /// Add and read share one route, and only the HTTP verb tells them apart.
        /// </summary>
        public Task<Response<ComplaintResponse>> AddAsync(string itemId, int type, string description, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ComplaintResponse>>(
                $"api/v1/complaints/{itemId}",
                Method.Post,
                token,
                request =>
                {
                    // The body is the serialized ComplaintRequest, and the type code is passed as
                    // given.
                    request.AddBody(new ComplaintRequest(type, description));
                },
                cancellationToken);
        }

        /// <summary>
        /// Unlike AddAsync, this passes no request callback, so the request carries only the route,
        /// verb and token.
        /// </summary>
        public Task<Response<ComplaintResponse>> GetAsync(string itemId, string token = null, CancellationToken cancellationToken = default)
        {
            return SendRequestAsync<Response<ComplaintResponse>>(
                $"api/v1/complaints/{itemId}", 
                Method.Get, 
                token,
                cancellationToken);
        }
    }
}
