using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Infrastructure.Network
{
    /// <summary>
    /// Asks the OS whether any network interface is up; false when it fails or takes longer than the timeout.
    /// </summary>
    public class NetworkChecker : INetworkChecker
    {
        public async Task<bool> CheckIsConnectedAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            var check = Task.Run(() => NetworkInterface.GetIsNetworkAvailable(), cancellationToken);
            var timeoutTask = Task.Delay(timeout, cancellationToken).ContinueWith(_ => false, TaskScheduler.Default);
            var finished = await Task.WhenAny(check, timeoutTask).ConfigureAwait(false);
            return finished == check && check.Status == TaskStatus.RanToCompletion && check.Result;
        }
    }
}
