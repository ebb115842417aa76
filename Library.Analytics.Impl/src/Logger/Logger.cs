/*
 * Writes timestamped lines to size-limited, numbered log files under the local app data folder. It
 * also reports exceptions both to the Google tracker and to the log. Writes are serialized by one
 * AsyncLock, and every write error is swallowed. GetLogFileName picks the target file by advancing
 * a numeric index past files that have reached the size limit.
 */
using System;
using System.Threading.Tasks;
using Library.Analytics.Google;
using Library.Analytics.Logger;
using Library.Common;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Nito.AsyncEx;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Library.Analytics.Impl.Logger
{
    public class Logger : ILogger
    {
        [SuppressMessage("Style", "SA1401:Fields should be private", Justification = "<Pending>")]
        private static readonly string LogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigurationTokens.LocalAppDataFolderName);

        private readonly IGoogleTracker _googleTracker;
        private readonly AsyncLock _asyncLock;
        /// <summary>
        /// Starts at 1 for each instance and only grows, so a full file is never revisited within
        /// the process.
        /// </summary>
        private int _loggingFileIndex;

        public Logger(IGoogleTracker googleTracker)
        {
            _googleTracker = googleTracker;
            _asyncLock = new AsyncLock();
            _loggingFileIndex = 1;
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
        public async Task LogAsync(string message)
        {
            try
            {
                // The timestamp is taken before waiting for the lock, so lines can land slightly
                // out of timestamp order under contention.
                var now = DateTime.UtcNow;
                using (await _asyncLock.LockAsync().ConfigureAwait(false))
                {
                    using (var file = new StreamWriter(GetLogFileName(), true))
                    {
                        await file.WriteLineAsync($"{now:yyyy.MM.dd HH.mm.ss.ffffff} {message}").ConfigureAwait(false);
                        await file.FlushAsync().ConfigureAwait(false);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        public void LogWithTrack(Exception exception, ExceptionType exceptionType = ExceptionType.Handled, bool includeStackTrace = true)
        {
            // Returns immediately; both the Google send and the file write happen in the
            // background.
            Task.Run(() => LogWithTrackAsync(exception, exceptionType, includeStackTrace)).FireAndForgetSafeAsync();
        }

        private async Task LogWithTrackAsync(Exception exception, ExceptionType exceptionType, bool includeStackTrace = true)
        {
            var description = CachedEnumDescription.GetCachedDescription(exceptionType);
            var innerExceptions = exception.ExpandInnerExceptions(includeStackTrace);
            if (_googleTracker != null)
            {
                // Sent with the category "exception", the exception type's description as the
                // action, and the expanded inner exception text as the label.
                await _googleTracker.SendEventAsync("exception", description, innerExceptions).ConfigureAwait(false);
            }

            await LogAsync($"{exceptionType} {description}\nStackTrace: {innerExceptions}").ConfigureAwait(false);
        }

        private string GetLogFileName()
        {
            do
            {
                // D3 zero-pads the index to at least three digits, so 7 becomes 007 and 1000 stays
                // 1000.
                var fileName = string.Format(ConfigurationTokens.LogFileName, _loggingFileIndex.ToString("D3"));
                var logFilePath = Path.Combine(LogDirectory, fileName);
                var fileInfo = new FileInfo(logFilePath);
                // The limit is in mebibytes: with LogFileMaxSizeMb at 2, a file is reused only
                // while it is under 2,097,152 bytes.
                if (!fileInfo.Exists || fileInfo.Length < ConfigurationTokens.LogFileMaxSizeMb * 1024 * 1024)
                {
                    return logFilePath;
                }

                _loggingFileIndex++;
            }
            while (_loggingFileIndex > 0);

            return Path.Combine(LogDirectory, string.Format(ConfigurationTokens.LogFileName, "000"));
        }
    }
}
