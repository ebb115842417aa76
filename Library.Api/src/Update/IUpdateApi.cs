using System.Threading;
using System.Threading.Tasks;

using Library.Api.Update.Responses;

namespace Library.Api.Update
{
	/// <summary>
	/// Unlike the other contracts, the update check returns the response object directly, not
	/// wrapped in Response.
	/// </summary>
	public interface IUpdateApi
	{
		/// <summary> Получить информацию об обновлении </summary>
		Task<UpdateResponse> GetUpdateInfoAsync(
			string email,
			CancellationToken cancellationToken = default);
	}
}
