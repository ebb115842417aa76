/*
 * Contract for paying for a subscription tariff or for a set of items. Both operations can be
 * cancelled and report failure through TryResult.
 */
using Library.Infrastructure;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.Checkout
{
    public interface ICheckoutService
    {
        /// <summary>
        /// On success, the two flags say whether the agreement must be updated and whether offline
        /// activation is needed.
        /// </summary>
        Task<TryResult<(bool isNeedUpdateAgreement, bool isNeedOfflineActivation)>> SubscribeAsync(int tariffId, int tariffTermId, CancellationToken cancellationToken = default);

        Task<TryResult<bool>> PurchaseAsync(ICollection<string> itemIds, CancellationToken cancellationToken = default);
    }
}
