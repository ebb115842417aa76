using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Base;
using Library.Api.Users.Requests;
using Library.Api.Users.Responses;

namespace Library.Api.Users
{
	/// <summary> Контракт на взаимодействие с API "Пользователи" </summary>
	public interface IUsersApi
	{
		/// <summary> Авторизация пользователя </summary>
		Task<Response<string>> LoginAsync(
			string email,
			string password,
			string hardwareId,
			string clientLanguage,
			CancellationToken cancellationToken = default);

		/// <summary> Регистрация пользователя </summary>
		Task<Response<UserResponse>> RegisterAsync(
			string email,
			string name,
			string password,
			string hardwareId,
			string clientLanguage,
			CancellationToken cancellationToken = default);
		
		/// <summary> Задать язык клиента </summary>
		Task<Response<string>> SetClientLanguageAsync(
			string token,
			string clientLanguage,
			CancellationToken cancellationToken = default);

		/// <summary> Сброс пароля </summary>
		Task<Response<string>> ResetPasswordAsync(
			string email,
			string clientLanguage,
			CancellationToken cancellationToken = default);

		/// <summary> Смена пароля </summary>
		Task<Response<string>> ChangePasswordAsync(
			string token,
			string email,
			string oldPassword,
			string password,
			CancellationToken cancellationToken = default);

		/// <summary> Подтвеждение почтового адреса </summary>
		Task<Response<string>> ConfirmEmailAsync(
			string email,
			CancellationToken cancellationToken = default);

		/// <summary> проверить, зарегистрирован ли аккаунт с данным email </summary>
		Task<Response<bool>> CheckIsEmailRegisteredAsync(
			string email,
			CancellationToken cancellationToken = default);

		/// <summary> Проверка актуальности токена доступа </summary>
		Task<Response<string>> CheckTokenAsync(
			string token,
			CancellationToken cancellationToken = default);

		/// <summary> Обновление токена доступа </summary>
		Task<Response<string>> RefreshTokenAsync(
			string token,
			string hardwareId,
			CancellationToken cancellationToken = default);

		/// <summary> Проверить, подтвержден ли аккаунт с данным email </summary>
		Task<Response<bool>> CheckIsEmailConfirmedAsync(
			string email,
			CancellationToken cancellationToken = default);

		#region Получить свойства пользователя
		/// <summary> Получить свойства пользователя </summary>
		Task<Response<UserPropertiesResponse>> GetPropertiesAsync(
			string token,
			CancellationToken cancellationToken = default);

		/// <summary> Получить публичные свойства пользователя </summary>
		Task<Response<UserPublicPropertiesResponse>> GetPublicPropertiesAsync(
			string token,
			CancellationToken cancellationToken = default);

		/// <summary> Получить публичные свойства другого пользователя </summary>
		Task<Response<UserPublicPropertiesResponse>> GetOtherUserPublicPropertiesAsync(
			string userIdOrPublicAddress,
			CancellationToken cancellationToken = default);

		/// <summary> Проверить, доступен ли публичный адрес для использования </summary>
		Task<Response> CheckPublicAddressAsync(
			string publicAddress,
			CancellationToken cancellationToken = default);
		#endregion

		#region Способы обновления публичных свойств пользователя
		/// <summary> Обновить публичное имя пользователя </summary>
		Task<Response<UserPublicPropertiesResponse>> SetPublicNameAsync(
			string token,
			string publicName,
			CancellationToken cancellationToken = default);

		/// <summary> Обновить публичный адрес </summary>
		Task<Response<UserPublicPropertiesResponse>> SetPublicAddressAsync(
			string token,
			string publicAddress,
			CancellationToken cancellationToken = default);

		/// <summary> Обновить публичный статус </summary>
		Task<Response<UserPublicPropertiesResponse>> SetPublicStatusAsync(
			string token,
			string publicStatus,
			CancellationToken cancellationToken = default);

		/// <summary> Обновить аватар </summary>
		Task<Response<UserPublicPropertiesResponse>> SetAvatarAsync(
			string token,
			FileInfo image,
			CancellationToken cancellationToken = default);

		/// <summary> Обновить обложку </summary>
		Task<Response<UserPublicPropertiesResponse>> SetCoverAsync(
			string token,
			FileInfo image,
			CancellationToken cancellationToken = default);
		#endregion

		/// <summary> Получить список транзакций пользователя </summary>
		Task<Response<UserTransactionsResponse>> GetUserTransactionsAsync(
			string token,
			CancellationToken cancellationToken = default);

		/// <summary> Создать транзакцию вывода средств </summary>
		Task<Response<UserTransactionResponse>> CreateCashWithdrawalAsync(
			string token,
			CreateCashWithdrawalRequest createCashWithdrawalRequest,
			CancellationToken cancellationToken = default);

		/// <summary> Активировать промо-код </summary>
		Task<Response<ActivatePromoCodeResponse>> ActivatePromoCodeAsync(
			string email,
			string promoCode,
			CancellationToken cancellationToken = default);

		/// <summary> Начать сессию </summary>
		Task<Response<StartSessionResponse>> StartSessionAsync(
			string token,
			UtmParameters utm,
			CancellationToken cancellationToken = default);
	}
}
