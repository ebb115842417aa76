/*
 * Fetches user groups from the API once, maps them to domain UserGroup objects and caches the
 * array for later calls. GetGroupsAsync reads the cache without locking, then re-checks under an
 * async lock, so callers waiting on the lock reuse the result of the one that fetched it.
 * UpdateGroupsAsync clears the cache under that lock and then refetches through GetGroupsAsync.
 * Failures come back as failed TryResults and leave the cache empty, so the next call retries.
 */
using Library.Api.Base;
using Library.Api.UserGroups;
using Library.Api.UserGroups.Responses;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Nito.AsyncEx;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Data.Providers.UserGroups
{
    public class UserGroupsProvider : IUserGroupsProvider
    {
        private readonly IUserGroupsApi _userGroupsApi;
        private readonly AsyncLock _asyncLock;
        /// <summary>
        /// Null until a fetch succeeds; a null value is what makes GetGroupsAsync call the API.
        /// </summary>
        private UserGroup[] _userGroups;

        public UserGroupsProvider(IUserGroupsApi userGroupsApi)
        {
            _userGroupsApi = userGroupsApi;
            _asyncLock = new AsyncLock();
        }

        public async Task<TryResult<IReadOnlyCollection<UserGroup>>> GetGroupsAsync(string token, CancellationToken cancellationToken = default)
        {
            if (_userGroups is not null)
            {
                return _userGroups;
            }

            using (await _asyncLock.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                // Another caller may have filled the cache while this one waited on the lock.
                if (_userGroups is not null)
                {
                    return _userGroups;
                }

                try
                {
                    var result = await _userGroupsApi
                        .GetUserGroupsAsync(token, false, cancellationToken).ConfigureAwait(false);

                    if (result.Status is ResponseStatus.Ok)
                    {
                        var userGroups = result.Result
                            .Select(w => new UserGroup
                            {
                                Id = w.Id,
                                Name = w.Name,
                                IsActive = w.IsActive
                            })
                            .ToArray();

                        // Set only on an Ok status, so errors are never cached.
                        _userGroups = userGroups;

                        return userGroups;
                    }
                    else
                    {
                        return new System.Exception(result.Error).ToFailedTryResult<IReadOnlyCollection<UserGroup>>();
                    }
                }
                catch (System.Exception exception)
                {
                    // Exceptions from the API call or mapping, including cancellation there,
                    // become failed results; cancellation while waiting on the lock is outside
                    // this try and propagates.
                    return exception.ToFailedTryResult<IReadOnlyCollection<UserGroup>>();
                }
            }
        }

        public async Task<TryResult<IReadOnlyCollection<UserGroup>>> UpdateGroupsAsync(string token, CancellationToken cancellationToken = default)
        {
            // Cleared under the lock, so a fetch still running stores its older result before
            // this and the call below fetches anew.
            using (await _asyncLock.LockAsync(cancellationToken).ConfigureAwait(false))
            {
                _userGroups = default;
            }

            // Called after the lock is released, because GetGroupsAsync takes the same lock.
            return await GetGroupsAsync(token, cancellationToken).ConfigureAwait(false);
        }
    }
}
