using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.Base;
using Library.Api.Subscriptions.Responses;

namespace Library.Api.Subscriptions
{
	/// <summary>
	/// Subscription operations for the current user. Token-bound calls take the access token
	/// explicitly; the tariff list needs none. To subscribe, pass a tariff id with one of that
	/// tariff's term ids, both taken from the tariffs list.
	/// </summary>
	public interface ISubscriptionsApi
	{
		/// <summary> Получить активную подписку </summary>
		Task<Response<SubscriptionResponse>> GetActiveSubscriptionAsync(
			string token,
			CancellationToken cancellationToken = default);

		/// <summary> Подключить подписку </summary>
		Task<Response<SubscribeResponse>> SubscribeAsync(
			string token,
			int tariffId,
			int tariffTermId,
			CancellationToken cancellationToken = default);

		/// <summary> Получить тарифы </summary>
		Task<Response<IReadOnlyCollection<TariffResponse>>> GetTariffsAsync(
			CancellationToken cancellationToken = default);
		
		/// <summary> Получить скидку для пользователя </summary>
		Task<Response<SubscribeDiscountResponse>> GetDiscountAsync(
			string token,
			CancellationToken cancellationToken = default);
	}
}
