/*
 * Gets the user groups from one GET endpoint through the shared request base, sending the caller's
 * token and a flag that chooses whether all groups are returned.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.UserGroups.Responses;
using Library.Infrastructure;
using RestSharp;
using Library.Api.Extensions;

namespace Library.Api.UserGroups
{
    public class UserGroupsApi : ApiBase, IUserGroupsApi
    {
        /// <summary>
        /// Both providers go straight to ApiBase, which does the URL resolution and error handling.
        /// </summary>
        public UserGroupsApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler)
            : base(baseUrlProvider, requestErrorHandler)
        {
        }
        
        /// <summary>
        /// A token is required here, unlike the vendors call, which defaults it to null.
        /// </summary>
        public Task<Response<IReadOnlyCollection<UserGroupResponse>>> GetUserGroupsAsync(string token, bool getAllGroups, CancellationToken cancellationToken = default)
        {
            // The flag goes through the same helper the update call uses for its optional email,
            // but as a non-nullable bool it has no null value.
            return SendRequestAsync<Response<IReadOnlyCollection<UserGroupResponse>>>("api/v1/usergroups", Method.Get, token: token, 
                setRequestParams: request => request.AddQueryParameterIfNotNull("GetAllGroups", getAllGroups),
                cancellationToken: cancellationToken);
        }
    }
}
