/*
 * Tracks whether the app is online by racing two probes, a platform network checker and a ping of
 * the stored base URL, and treating the first probe that succeeds as proof of a connection. The
 * result is cached in a nullable flag that is filled on first query and reused afterwards. Callers
 * can force a fresh probe with their own timeout, and a background loop re-probes on a fixed
 * interval. Every probe runs under one AsyncLock, so writes to the flag never interleave, and
 * OnNetworkStateChanged fires only when the stored value changes, including its first assignment.
 */
using Library.Api.BaseUrl;
using Library.Api.Extensions;
using Library.Api.Ping;
using Library.Common;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Network;
using Library.Services.Network.Events;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Services.Network
{
    public class NetworkCheckService : INetworkCheckService
    {
        /// <summary>
        /// Serves both as the background tick period and as the probe timeout for cached and
        /// background checks.
        /// </summary>
        private static readonly TimeSpan CheckDelayTimeSpan = TimeSpan.FromSeconds(ConfigurationTokens.ConnectionCheckIntervalInSeconds);
        private readonly IPingApi _pingApi;
        private readonly INetworkChecker _networkChecker;
        private readonly IBaseUrlProvider _baseUrlProvider;
        private readonly AsyncLock _asyncLock = new AsyncLock();

        /// <summary>
        /// Null means no probe has finished yet; after the first update it always holds a value.
        /// </summary>
        private bool? _isConnected;

        public event EventHandler<NetworkStateChangedEvent> OnNetworkStateChanged;

        public NetworkCheckService(IPingApi pingApi, INetworkChecker networkChecker, IBaseUrlProvider baseUrlProvider)
        {
            _pingApi = pingApi;
            _networkChecker = networkChecker;
            _baseUrlProvider = baseUrlProvider;
        }

        /// <summary>
        /// Uses double-checked locking: the fast path reads the cache without the lock, and the
        /// second check covers a caller that filled it while this one waited. Once the value is
        /// set, this method never probes again.
        /// </summary>
        public async Task<bool> GetIsConnectedAsync()
        {
            if (_isConnected != null)
                return _isConnected.Value;
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                if (_isConnected != null)
                    return _isConnected.Value;
                await UpdateIsConnectedAsync(CheckDelayTimeSpan).ConfigureAwait(false);
            }

            return _isConnected ?? false;
        }

        /// <summary>
        /// Always probes, ignoring the cache, and waits behind any probe already in progress.
        /// </summary>
        public async Task<bool> RefreshAndGetIsConnectedAsync(TimeSpan timeout)
        {
            using (await _asyncLock.LockAsync().ConfigureAwait(false))
            {
                await UpdateIsConnectedAsync(timeout).ConfigureAwait(false);
            }

            return _isConnected ?? false;
        }

        private async Task UpdateIsConnectedAsync(TimeSpan timeout)
        {
            // Both probes share this token so the slower one is cancelled as soon as either
            // succeeds.
            var cts = new CancellationTokenSource();
            var pingTasks = new List<Task<bool>>
                {
                    CallNetworkCheckerAsync(timeout, cts.Token),
                    CallPingApiAsync(timeout, cts.Token)
                };

            var result = false;
            while (pingTasks.Any())
            {
                var pingTask = await Task.WhenAny(pingTasks).ConfigureAwait(false);
                // A faulted or false probe is dropped and the loop waits on the rest; for example,
                // if the checker returns false and the ping then succeeds, the result is true,
                // while two failures empty the list and leave it false.
                if (pingTask.IsFaulted || !pingTask.Result)
                    pingTasks.Remove(pingTask);
                else
                {
                    cts.Cancel();
                    result = true;
                    break;
                }
            }

            // A bool compared with a null bool? is unequal, so the very first probe always raises
            // the event.
            if (result != _isConnected)
            {
                _isConnected = result;
                OnNetworkStateChanged?.Invoke(this, new NetworkStateChangedEvent(result));
            }
        }

        private Task<bool> CallNetworkCheckerAsync(TimeSpan timeout, CancellationToken token)
        {
            return _networkChecker.CheckIsConnectedAsync(timeout, token);
        }

        private async Task<bool> CallPingApiAsync(TimeSpan timeout, CancellationToken token)
        {
            // With no base URL stored, this probe reports offline without sending a request.
            if (!await _baseUrlProvider.IsBaseUrlExistedAsync().ConfigureAwait(false))
                return false;

            var baseUrl = await _baseUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);
            var result = await _pingApi.PingAsync(baseUrl, timeout, cancellationToken: token).ConfigureAwait(false);
            return !result.IsFaulted;
        }

        /// <summary>
        /// Starts an endless thread-pool loop with no way to stop it, and each call starts another
        /// loop.
        /// </summary>
        public void BeginBackgroundChecking()
        {
            _ = Task.Run(async () =>
              {
                  while (true)
                  {
                      await Task.Delay(CheckDelayTimeSpan).ConfigureAwait(false);
                      // Not awaited, so ticks stay on a fixed period even when a probe is slow;
                      // overlapping ticks queue on the lock.
                      UpdateIsConnectedLockedAsync().FireAndForgetSafeAsync();
                  }
              });

            // Takes the callers' lock, so a tick never writes the state alongside a refresh or
            // an earlier tick.
            async Task UpdateIsConnectedLockedAsync()
            {
                using (await _asyncLock.LockAsync().ConfigureAwait(false))
                {
                    await UpdateIsConnectedAsync(CheckDelayTimeSpan).ConfigureAwait(false);
                }
            }
        }
    }
}
