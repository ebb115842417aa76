/*
 * Downloads a URL into a file, resuming from the bytes already on disk when the existing file is
 * kept. It first asks the server for the size with a HEAD request and skips the download if the
 * file already has that many bytes. Otherwise it requests the rest with a Range header and copies
 * it in 1 MB chunks while reporting the overall percent. Failures come back as a failed TryResult,
 * and a cancellation counts as success.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Network;

namespace Library.Logic.Network
{
    /// <summary>
    /// Downloads to a file with resume and returns a TryResult instead of throwing. The streams are
    /// declared before the try so the finally block can close them; each call has its own.
    /// </summary>
    public class FileDownloader : IFileDownloader
    {
        private static readonly int BufferSize = 1024 * 1000; //1 MB

        public async Task<TryResult> TryDownloadFileAsync(string address, string fileName, bool replaceFile = true, 
            IProgress<int> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var retResult = TryResult.Success;
            long downloadedSize = 0;
            long fileSize = 0;
            FileStream saveFileStream = null;
            Stream responseStream = null;

            try
            {
                try
                {
                    // There are three cases: with no file, a new one is started; an existing file
                    // is deleted and recreated when replaceFile is true; otherwise its length
                    // becomes the resume offset and new bytes are appended.
                    if (File.Exists(fileName))
                    {
                        if (replaceFile)
                        {
                            File.Delete(fileName);
                            saveFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        }
                        else
                        {
                            var fileInfo = new FileInfo(fileName);
                            downloadedSize = fileInfo.Length;
                            saveFileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                        }
                    }
                    else
                    {
                        saveFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    }

                    try
                    {
                        fileSize = await GetFileSizeAsync(address).ConfigureAwait(false);

                        // A missing Content-Length (-1) gives no size to compare, so the body is
                        // requested.
                        if (fileSize >= 0 && downloadedSize >= fileSize) // если уже скачали, то сразу выходим
                            return TryResult.Success;
                    }
                    catch (WebException ex)
                    {
                        return ex.ToFailedTryResult();
                    }

                    var request = (HttpWebRequest) WebRequest.Create(address);

                    // Only bytes from downloadedSize onward are requested, so a 1000-byte file
                    // with 400 bytes on disk requests bytes 400 to the end.
                    request.AddRange(downloadedSize);

                    var response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false); //if failed, WebException will be thrown

                    responseStream = response.GetResponseStream();

                    // This is the length of this response body, which with a range request is the
                    // remaining part, not the whole file; it only gates progress reporting.
                    var numberOfBytesToRead = response.ContentLength;

                    var buffer = new byte[BufferSize];
                    int readSize;

                    while ((readSize = await responseStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                    {
                        await saveFileStream.WriteAsync(buffer, 0, readSize, cancellationToken).ConfigureAwait(false);
                        downloadedSize += readSize;

                        // downloadedSize includes bytes already on disk, so the percent covers the
                        // whole file: 600 of 1000 bytes reports 60. Without a known size nothing is
                        // reported.
                        if (numberOfBytesToRead > 0 && fileSize > 0)
                            progress?.Report((int)((double)downloadedSize / fileSize * 100));
                    }

                    retResult = TryResult.Success;
                }
                catch (TaskCanceledException)
                {
                    // The partial file is kept and flushed in the finally block, so a later call
                    // with replaceFile false can resume from it.
                    retResult = TryResult.Success; // это не ошибка, просто мы отменили загрузку
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.RequestCanceled) // это не ошибка, просто мы отменили загрузку
                {
                    retResult = TryResult.Success;
                }
                catch (Exception ex)
                {
                    retResult = ex.ToFailedTryResult();
                }
            }
            finally
            {
                // Flushing before Close writes out any buffered bytes, so the file's length counts
                // everything written, which a later resume relies on. This runs on every exit,
                // including the early returns.
                if (saveFileStream != null)
                    await saveFileStream.FlushAsync().ConfigureAwait(false);
                saveFileStream?.Close();
                responseStream?.Close();
            }

            return retResult;
        }

        private static async Task<long> GetFileSizeAsync(string url)
        {
            // The size stays -1 when the Content-Length header is absent or not a number, which
            // the caller treats as an unknown size.
            long result = -1;

            var request = WebRequest.Create(url);
            // A HEAD request returns the headers without the body, so only the size is fetched.
            request.Method = "HEAD";

            var responseTask = request.GetResponseAsync().ConfigureAwait(false);

            var response = await responseTask;
            try
            {
                if (long.TryParse(response.Headers.Get("Content-Length"), out var contentLength))
                {
                    result = contentLength;
                }
                return result;
            }
            finally
            {
                response?.Dispose();
            }
        }
    }
}
