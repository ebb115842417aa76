using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.Base;
using Library.Api.Vendors.Responses;

namespace Library.Api.Vendors
{
	/// <summary> Контракт на взаимодействие с API "Партнёры(вендоры)" </summary>
	public interface IVendorsApi
	{
		/// <summary> Получить список партнеров (вендоров) </summary>
		Task<Response<IReadOnlyCollection<VendorResponse>>> GetVendorsAsync(
			string? token = default,
			CancellationToken cancellationToken = default);
	}
}
