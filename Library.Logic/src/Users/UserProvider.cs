using System;
using System.Threading.Tasks;
using Library.Api.Users;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Users.Models;

namespace Library.Logic.Users
{
    /// <summary>
    /// The user of the settings' token, from the users API; a failure without a token.
    /// </summary>
    public class UserProvider : IUserProvider
    {
        private readonly IUsersApi _usersApi;
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        public UserProvider(IUsersApi usersApi, IRegistrySettingsProvider registrySettingsProvider)
        {
            _usersApi = usersApi;
            _registrySettingsProvider = registrySettingsProvider;
        }

        public async Task<TryResult<UserInfo>> GetUserInfoAsync()
        {
            var token = _registrySettingsProvider.Token;
            if (!token.IsSignificant())
            {
                return new InvalidOperationException("No user is signed in").ToFailedTryResult();
            }

            try
            {
                var properties = await _usersApi.GetPropertiesAsync(token).ConfigureAwait(false);
                var publicProperties = await _usersApi.GetPublicPropertiesAsync(token).ConfigureAwait(false);
                if (properties.Status == Api.Base.ResponseStatus.Error || publicProperties.Status == Api.Base.ResponseStatus.Error)
                {
                    return new InvalidOperationException($"Retrieve user error: {properties.Error ?? publicProperties.Error}").ToFailedTryResult();
                }

                var user = properties.Result;
                var userPublic = publicProperties.Result;
                return new UserInfo(userPublic.Id, user.Email, userPublic.Name, token, true, null, user.AccountId, user.Balance, user.Commission,
                    user.SessionCount, user.DropCount, user.HasAdminRole, user.HasProUserRole, user.HasMarathonGroups, user.HasProAccessGroups,
                    user.ClientLanguage, userPublic.PublicName, userPublic.PublicAddress, userPublic.PublicStatus, userPublic.IconAvatarUrl,
                    userPublic.SmallAvatarUrl, userPublic.LargeAvatarUrl, userPublic.CoverUrl, user.Utm);
            }
            catch (Exception e)
            {
                return e.ToFailedTryResult();
            }
        }
    }
}
