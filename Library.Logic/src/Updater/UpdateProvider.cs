/*
 * Downloads an update installer into a temp folder, then runs it and ends the process. The steps
 * run in a fixed order: build the file path, download, check for cancellation, send analytics
 * events, disable and remove the local database, launch the installer pointed at the application's
 * folder, and exit. Path and download failures are reported to the exception handler with
 * notification. Either failure stops the method before the database is touched or the installer
 * runs.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Library.Analytics.Amplitude;
using Library.Analytics.Google;
using Library.Analytics.Logger;
using Library.Data.Database;
using Library.Infrastructure.Extensions;
using Library.Logic.ApplicationInfo;
using Library.Logic.ExceptionHandler;
using Library.Logic.ExceptionHandler.Models;
using Library.Logic.ShellExecutor;
using Library.Logic.Updater.Models;
using Library.Services.Network;

namespace Library.Logic.Updater
{
    public class UpdateProvider : IUpdateProvider
    {
        private readonly IDatabase _database;
        private readonly IGoogleTracker _googleTracker;
        private readonly IShellExecutor _shellExecutor;
        private readonly IFileDownloader _fileDownloader;
        private readonly IAmplitudeTracker _amplitudeTracker;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IApplicationInfoProvider _applicationInfoProvider;

        public UpdateProvider(
            IDatabase database,
            IGoogleTracker googleTracker,
            IShellExecutor shellExecutor,
            IFileDownloader fileDownloader,
            IAmplitudeTracker amplitudeTracker,
            IExceptionHandler exceptionHandler,
            IApplicationInfoProvider applicationInfoProvider)
        {
            _database = database;
            _googleTracker = googleTracker;
            _shellExecutor = shellExecutor;
            _fileDownloader = fileDownloader;
            _amplitudeTracker = amplitudeTracker;
            _exceptionHandler = exceptionHandler;
            _applicationInfoProvider = applicationInfoProvider;
        }

        public async Task DownloadAndExecuteAsync(VersionInfo versionInfo, string downloadAddress, IProgress<int> progress = null, CancellationToken cancellationToken = default)
        {
            string fileName;

            try
            {
                fileName = CombineUpdateFilePath(versionInfo);
            }
            catch (Exception exception)
            {
                _exceptionHandler.HandleException(exception, ExceptionType.Unexpected, true, NotificationMode.Notify, TrackingMode.Enabled);

                return;
            }

            // The whole download is awaited before going on, and progress, if given, covers only
            // the download.
            var result = await _fileDownloader.TryDownloadFileAsync(downloadAddress, fileName, true, progress, cancellationToken).ConfigureAwait(false);

            if (result.IsFaulted)
            {
                _exceptionHandler.HandleException(result.Exception, ExceptionType.Unexpected, true, NotificationMode.Notify, TrackingMode.Enabled);

                return;
            }

            // Checked after the download so that a late cancellation still prevents the install
            // and exit steps; nothing is reported in that case.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            _amplitudeTracker.TrackEvent(AmplitudeConstants.InstallUpdate);
            _googleTracker.SendEvent(GoogleConstants.Application.InstallUpdate);

            // The database is disabled and its file removed before the installer starts, and both
            // awaits finish before it is launched.
            await _database.DisableDatabaseAsync().ConfigureAwait(false);
            await _database.RemoveFileDbAsync().ConfigureAwait(false);

            var directory = Path.GetDirectoryName(_applicationInfoProvider.GetLocation());

            // The installer gets /S and an -INSTDIR set to the folder of the running application,
            // quoted so that paths with spaces stay whole.
            _shellExecutor.Execute(fileName, $"/S -INSTDIR=\"{directory}\"");

            // Ends the process with code 0 right after launching, so the returned task never
            // completes for the caller.
            Environment.Exit(0);
        }

        /// <summary>
        /// Builds the installer path under the system temp folder and creates that folder if it is
        /// absent; IO errors from here are caught by the caller.
        /// </summary>
        private static string CombineUpdateFilePath(VersionInfo versionInfo)
        {
            var localPath = Path.Combine(Path.GetTempPath(), "3DHamster");

            if (!Directory.Exists(localPath))
            {
                Directory.CreateDirectory(localPath);
            }

            return Path.Combine(localPath, $"3DHamster_v{versionInfo}.exe");
        }
    }
}
