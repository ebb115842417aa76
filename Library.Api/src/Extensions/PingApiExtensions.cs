using System;
using System.Threading;
using System.Threading.Tasks;
using Library.Api.Ping;
using Library.Common;
using Library.Infrastructure;

namespace Library.Api.Extensions
{
    public static class PingApiExtensions
    {
        /// <summary>
        /// Pings the address with the configured number of attempts.
        /// </summary>
        public static Task<TryResult<string>> PingAsync(this IPingApi pingApi, string address, TimeSpan timeout, CancellationToken cancellationToken = default) =>
            pingApi.PingAsync(address, timeout, ConfigurationTokens.PingServerAttempts, cancellationToken);
    }
}
