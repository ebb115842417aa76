using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.Users.Requests;
using Library.Api.Users.Responses;
using RestSharp;

namespace Library.Api.Users
{
    /// <summary>
    /// Account calls under api/v1/users; the request DTOs are sent as JSON bodies.
    /// </summary>
    public class UsersApi : ApiBase, IUsersApi
    {
        private const string Resource = "api/v1/users";

        public UsersApi(IBaseUrlProvider baseUrlProvider, IRequestErrorHandler requestErrorHandler)
            : base(baseUrlProvider, requestErrorHandler)
        {
        }

        public Task<Response<string>> LoginAsync(string email, string password, string hardwareId, string clientLanguage, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<string>>($"{Resource}/login", Method.Post, null, new LoginRequest(email, password, hardwareId, clientLanguage), cancellationToken);

        public Task<Response<UserResponse>> RegisterAsync(string email, string name, string password, string hardwareId, string clientLanguage, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<UserResponse>>($"{Resource}/register", Method.Post, null,
                new RegisterRequest(email: email, name: name, password: password, hardwareId: hardwareId, clientLanguage: clientLanguage), cancellationToken);

        public Task<Response<string>> SetClientLanguageAsync(string token, string clientLanguage, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<string>>($"{Resource}/language", Method.Put, token, new SetClientLanguageRequest(clientLanguage), cancellationToken);

        public Task<Response<string>> ResetPasswordAsync(string email, string clientLanguage, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<string>>($"{Resource}/resetPassword", Method.Post, null, request => request
                .AddQueryParameterIfNotNull("email", email)
                .AddQueryParameterIfNotNull("clientLanguage", clientLanguage), cancellationToken);

        public Task<Response<string>> ChangePasswordAsync(string token, string email, string oldPassword, string password, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<string>>($"{Resource}/password", Method.Put, token, new ChangePasswordRequest(email, oldPassword, password), cancellationToken);

        public Task<Response<string>> ConfirmEmailAsync(string email, CancellationToken cancellationToken = default) =>
            SendWithEmailAsync<Response<string>>("confirmEmail", Method.Post, email, cancellationToken);

        public Task<Response<bool>> CheckIsEmailRegisteredAsync(string email, CancellationToken cancellationToken = default) =>
            SendWithEmailAsync<Response<bool>>("isEmailRegistered", Method.Get, email, cancellationToken);

        public Task<Response<string>> CheckTokenAsync(string token, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<string>>($"{Resource}/token", Method.Get, token, cancellationToken);

        public Task<Response<string>> RefreshTokenAsync(string token, string hardwareId, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<string>>($"{Resource}/token", Method.Post, token, new RefreshTokenRequest(hardwareId), cancellationToken);

        public Task<Response<bool>> CheckIsEmailConfirmedAsync(string email, CancellationToken cancellationToken = default) =>
            SendWithEmailAsync<Response<bool>>("isEmailConfirmed", Method.Get, email, cancellationToken);

        public Task<Response<UserPropertiesResponse>> GetPropertiesAsync(string token, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<UserPropertiesResponse>>($"{Resource}/properties", Method.Get, token, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> GetPublicPropertiesAsync(string token, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public", Method.Get, token, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> GetOtherUserPublicPropertiesAsync(string userIdOrPublicAddress, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public/{userIdOrPublicAddress}", Method.Get, null, cancellationToken);

        public Task<Response> CheckPublicAddressAsync(string publicAddress, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response>($"{Resource}/public/address", Method.Get, null, request => request
                .AddQueryParameterIfNotNull("publicAddress", publicAddress), cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> SetPublicNameAsync(string token, string publicName, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public/name", Method.Put, token, new SetPublicNameRequest { PublicName = publicName }, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> SetPublicAddressAsync(string token, string publicAddress, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public/address", Method.Put, token, new SetPublicAddressRequest { PublicAddress = publicAddress }, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> SetPublicStatusAsync(string token, string publicStatus, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public/status", Method.Put, token, new SetPublicStatusRequest { PublicStatus = publicStatus }, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> SetAvatarAsync(string token, FileInfo image, CancellationToken cancellationToken = default) =>
            SendWithFileAsync("avatar", token, image, cancellationToken);

        public Task<Response<UserPublicPropertiesResponse>> SetCoverAsync(string token, FileInfo image, CancellationToken cancellationToken = default) =>
            SendWithFileAsync("cover", token, image, cancellationToken);

        public Task<Response<UserTransactionsResponse>> GetUserTransactionsAsync(string token, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<UserTransactionsResponse>>($"{Resource}/transactions", Method.Get, token, cancellationToken);

        public Task<Response<UserTransactionResponse>> CreateCashWithdrawalAsync(string token, CreateCashWithdrawalRequest createCashWithdrawalRequest, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<UserTransactionResponse>>($"{Resource}/transactions/withdrawal", Method.Post, token, createCashWithdrawalRequest, cancellationToken);

        public Task<Response<ActivatePromoCodeResponse>> ActivatePromoCodeAsync(string email, string promoCode, CancellationToken cancellationToken = default) =>
            SendRequestAsync<Response<ActivatePromoCodeResponse>>($"{Resource}/promoCode", Method.Post, null, request => request
                .AddQueryParameterIfNotNull("email", email)
                .AddQueryParameterIfNotNull("promoCode", promoCode), cancellationToken);

        public Task<Response<StartSessionResponse>> StartSessionAsync(string token, UtmParameters utm, CancellationToken cancellationToken = default) =>
            SendWithBodyAsync<Response<StartSessionResponse>>($"{Resource}/session", Method.Post, token, new StartSessionRequest { Utm = utm }, cancellationToken);

        private Task<TResult> SendWithBodyAsync<TResult>(string resource, Method method, string token, object body, CancellationToken cancellationToken) =>
            SendRequestAsync<TResult>(resource, method, token, request => request.AddBody(body), cancellationToken);

        private Task<TResult> SendWithEmailAsync<TResult>(string action, Method method, string email, CancellationToken cancellationToken) =>
            SendRequestAsync<TResult>($"{Resource}/{action}", method, null, request => request.AddQueryParameterIfNotNull("email", email), cancellationToken);

        private Task<Response<UserPublicPropertiesResponse>> SendWithFileAsync(string kind, string token, FileInfo image, CancellationToken cancellationToken) =>
            SendRequestAsync<Response<UserPublicPropertiesResponse>>($"{Resource}/public/{kind}", Method.Put, token, request => request.AddFileIfNotNull("imageFile", image), cancellationToken);
    }
}
