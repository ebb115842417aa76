/*
 * Probes an address with a timeout and an attempt limit; BaseUrlProviderBase uses a non-faulted
 * result's Value as the address.
 */
using Library.Infrastructure;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Api.Ping
{
    public interface IPingApi
    {
        Task<TryResult<string>> PingAsync(string address, TimeSpan timeout, int maxAttempts, CancellationToken cancellationToken = default);
    }
}
