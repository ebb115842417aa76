/*
 * Chooses one reachable address from a fixed list by pinging all of them concurrently, and caches
 * that choice until RefreshBaseUrl clears the initialized flag. Both public getters go through a
 * double-checked async lock, so concurrent first callers trigger only one probe round. A round in
 * which no address answers still counts as initialized. After such a round, GetBaseUrlAsync throws
 * and IsBaseUrlExistedAsync returns false until a refresh.
 */
using Library.Api.Ping;
using Library.Common;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Nito.AsyncEx;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.BaseUrl
{
    public abstract class BaseUrlProviderBase : IBaseUrlProviderBase
    {
        private readonly IPingApi _pingApi;
        private readonly string[] _addresses;
        private readonly bool _getPingResultInOrder;
        private readonly AsyncLock _asyncLock = new AsyncLock();

        private string _availableAddress;
        private bool _isInitialized;

        protected BaseUrlProviderBase(IPingApi pingApi, string[] addresses, bool getPingResultInOrder = false)
        {
            _pingApi = pingApi;
            _addresses = addresses;
            _getPingResultInOrder = getPingResultInOrder;
        }

        public Task<string> GetBaseUrlAsync()
        {
            return InitializeAndGetValueAsync(() => _availableAddress.NullIfEmpty() ?? throw new InvalidOperationException("Not found available address"));
        }

        /// <summary>
        /// Like GetBaseUrlAsync, but tells whether an address answered instead of throwing.
        /// </summary>
        public Task<bool> IsBaseUrlExistedAsync()
        {
            return InitializeAndGetValueAsync(() => _availableAddress.NullIfEmpty() != null);
        }

        public void RefreshBaseUrl()
        {
            // Only the flag is cleared; the next getter call re-probes and replaces the stored
            // address.
            _isInitialized = false;
        }

        private async Task<TResult> InitializeAndGetValueAsync<TResult>(Func<TResult> action)
        {
            if (_isInitialized)
            {
                return action();
            }

            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                if (_isInitialized)
                {
                    return action();
                }

                await FindAvailableAddressAsync().ConfigureAwait(false);

                return action();
            }
        }

        private async Task FindAvailableAddressAsync()
        {
            _availableAddress = await GetFirstNotFaultedPingAsync().ConfigureAwait(false);

            _isInitialized = true;
        }

        private async Task<string> GetFirstNotFaultedPingAsync()
        {
            var cts = new CancellationTokenSource();
            var attempts = ConfigurationTokens.PingServerAttempts;
            var timeout = TimeSpan.FromSeconds(ConfigurationTokens.PingServerTimeoutInSeconds);
            var pingTasks = _addresses.Select(address => _pingApi.PingAsync(address, timeout, attempts, cts.Token)).ToList();

            while (pingTasks.Any())
            {
                // In-order mode awaits only the earliest remaining address, which makes list order
                // a priority. With [A, B, C], if B answers first while A is still pending, the
                // loop keeps waiting on A and moves to B only after A fails. Without in-order
                // mode, the first successful ping wins.
                var readyPingTask = await Task.WhenAny(_getPingResultInOrder ? pingTasks.Take(1) : pingTasks).ConfigureAwait(false);
                // IsFaulted is checked first so that Result is never read from a task that threw.
                if (readyPingTask.IsFaulted || readyPingTask.Result.IsFaulted)
                {
                    pingTasks.Remove(readyPingTask);
                }
                else
                {
                    // Cancels the pings still running once one address has succeeded.
                    cts.Cancel();
                    return readyPingTask.Result.Value;
                }
            }

            return null;
        }
    }
}
