/*
 * Downloads a URL to a file through WebClient, forwarding its percent events to the progress
 * reporter and sending any given request headers. It then returns the response headers as a
 * dictionary. Any exception becomes a failed result, including the one thrown for an existing file
 * that must not be replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Network;

namespace Library.Logic.Network
{
    public class SimpleFileDownloader : ISimpleFileDownloader
    {
        public async Task<TryResult<IDictionary<string, string>>> TryDownloadFileAsync(string address, string fileName, 
            bool replaceFile = true, IProgress<int> progress = null, IReadOnlyDictionary<string, string> headers = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            using var webClient = new WebClient();

            void ReportProgress(object sender, DownloadProgressChangedEventArgs args) => 
                progress?.Report(args.ProgressPercentage);

            // Cancelling the token calls CancelAsync on the client, which ends the pending
            // download with an exception that the catch block returns as a failure. The
            // registration is disposed on exit.
            using var registration = cancellationToken.Register(webClient.CancelAsync);

            try
            {
                // A file that is kept is not downloaded again.
                if (!replaceFile && File.Exists(fileName))
                    throw new IOException($"The file '{fileName}' exists");

                webClient.DownloadProgressChanged += ReportProgress;

                if (headers != null)
                {
                    foreach (var header in headers)
                        webClient.Headers.Add(header.Key, header.Value);
                }

                await webClient.DownloadFileTaskAsync(new Uri(address), fileName).ConfigureAwait(false);
                var responseHeaders = webClient.ResponseHeaders;
                // An empty dictionary is returned when the client has no response headers.
                IDictionary<string, string> result = responseHeaders == null
                    ? new Dictionary<string, string>()
                    : responseHeaders.AllKeys.ToDictionary(key => key, key => responseHeaders[key]);
                return TryResult<IDictionary<string, string>>.Success(result);
            }
            catch (Exception e)
            {
                return TryResult<IDictionary<string, string>>.Failed(e.ToFailedTryResult());
            }
            finally
            {
                webClient.DownloadProgressChanged -= ReportProgress;
            }
        }
    }
}
