/*
 * Purchase contract: list active purchases, or buy several item ids in one call. Both require a
 * token and return the Response envelope.
 */
using Library.Api.Base;
using Library.Api.Purchases.Responses;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Purchases
{
    public interface IPurchasesApi
    {
        Task<Response<IReadOnlyCollection<PurchaseResponse>>> GetActivePurchasesAsync(string token, CancellationToken cancellationToken = default);

        Task<Response<BuyResponse>> PurchaseAsync(string token, IEnumerable<string> itemIds, CancellationToken cancellationToken = default);
    }
}
