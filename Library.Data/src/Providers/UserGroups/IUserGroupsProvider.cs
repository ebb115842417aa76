/*
 * Contract for the current user's groups, selected by a token: one method gets them and one
 * updates them. Both can be cancelled and return a read-only collection wrapped in TryResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Infrastructure;

namespace Library.Data.Providers.UserGroups
{
    public interface IUserGroupsProvider
    {
        Task<TryResult<IReadOnlyCollection<UserGroup>>> GetGroupsAsync(
            string token,
            CancellationToken cancellationToken = default);

        Task<TryResult<IReadOnlyCollection<UserGroup>>> UpdateGroupsAsync(
            string token,
            CancellationToken cancellationToken = default);
    }
}
