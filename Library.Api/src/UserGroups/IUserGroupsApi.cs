/*
 * Declares an asynchronous contract for fetching user groups as a read-only collection wrapped in
 * the shared Response type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.Base;
using Library.Api.UserGroups.Responses;

namespace Library.Api.UserGroups
{
	/// <summary>
	/// Callers supply a token and the getAllGroups flag, and may omit the cancellation token.
	/// </summary>
	public interface IUserGroupsApi
	{
		/// <summary> Получить группы пользователей </summary>
		Task<Response<IReadOnlyCollection<UserGroupResponse>>> GetUserGroupsAsync(
			string token,
			bool getAllGroups,
			CancellationToken cancellationToken = default);
	}
}
