/*
 * Probes a server address by calling its api/ping endpoint with an API key header. The probe is
 * retried up to a set number of times, and the address comes back as the result on the first 200
 * reply.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using RestSharp;

namespace Library.Api.Ping
{
    public class PingApi : IPingApi
    {
        private readonly string _apiKey;

        public PingApi(string apiKey)
        {
            _apiKey = apiKey;
        }

        public async Task<TryResult<string>> PingAsync(string address, TimeSpan timeout, int maxAttempts, CancellationToken cancellationToken = default)
        {
            var attempts = 0;
            // One client serves every attempt and is disposed at the end. The timeout applies per
            // attempt: 3 attempts at 5 seconds can take about 15 seconds in all.
            using var client = new RestClient(address, configureRestClient: options => options.MaxTimeout = (int)timeout.TotalMilliseconds);

            // For example, with maxAttempts 3, the attempts count 1, 2 and 3 run and 4 ends the
            // loop. A value of 0 or less makes no request at all.
            while (++attempts <= maxAttempts)
            {
                // Checked before each attempt. A cancellation thrown during a request is caught
                // below, and then reported here on the next pass.
                if (cancellationToken.IsCancellationRequested)
                {
                    return new OperationCanceledException().ToFailedTryResult<string>();
                }

                try
                {
                    var request = new RestRequest("api/ping").AddHeader("X-API-KEY", _apiKey);
                    var result = await client.ExecuteAsync(request, cancellationToken).ConfigureAwait(false);

                    // Any status other than 200 moves straight to the next attempt with no pause.
                    if (result.StatusCode != HttpStatusCode.OK) continue;

                    // The string converts implicitly to a successful TryResult<string>.
                    return address;
                }
                catch
                {
                    // Skip
                }
            }

            return new Exception("Ping attempts is ended").ToFailedTryResult<string>();
        }
    }
}
