using Library.Api.Base;
using Library.Data.ImageValidator;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.Helpers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Library.Data.Helpers
{
    public static class DownloadImageHelper
    {
        private const int MaxDownloadAttempts = 3;

        public static async Task<TryResult<string>> DownloadImageAsync(
            IImageValidator imageValidator,
            Func<string, Task<TryResult<IDictionary<string, string>>>> downloadImageAsync,
            string filePathWithoutExtension)
        {
            var tempFileName = System.IO.Path.GetTempFileName();
            string filePath = null;
            Exception exception = null;

            var attempts = 0;
            while (++attempts <= MaxDownloadAttempts)
            {
                var downloadResult = await downloadImageAsync.Invoke(tempFileName)
                    .ConfigureAwait(false);
                if (downloadResult.IsFaulted)
                {
                    exception = downloadResult.Exception;
                    if (exception is WebException webEx && webEx.Response is HttpWebResponse { StatusCode: HttpStatusCode.NotFound })
                    {
                        break;
                    }

                    continue;
                }

                var checkResult = await imageValidator.CheckContentForImageAsync(tempFileName)
                    .ConfigureAwait(false);
                if (checkResult.IsFaulted)
                {
                    exception = checkResult.Exception;
                    continue;
                }

                if (!downloadResult.Value.TryGetValue(ResponseHeaders.ContentType, out var contentType))
                {
                    exception = new InvalidOperationException("Missing Content-Type header in download image result");
                    break;
                }

                if (!ImageHelper.TryGetExtension(contentType, out var extension))
                {
                    exception = new InvalidOperationException($"Unknown Content-Type={contentType} header in download image result");
                    break;
                }

                filePath = filePathWithoutExtension + extension;
                filePath.RemoveFileSafe();
                tempFileName.MoveFileSafe(filePath);
                exception = null;
                break;
            }

            tempFileName.RemoveFileSafe();

            return exception != null ? exception.ToFailedTryResult<string>() : (TryResult<string>)filePath;
        }
    }
}
