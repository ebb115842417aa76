using System;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Infrastructure.Network
{
    public interface INetworkChecker
    {
        /// <summary>
        /// Whether this machine has a network; false on a failure or when the time is out.
        /// </summary>
        Task<bool> CheckIsConnectedAsync(TimeSpan timeout, CancellationToken cancellationToken);
    }
}
