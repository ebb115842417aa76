/*
 * Declares an async download-and-execute step for a VersionInfo from a download address. Progress
 * reports ints and defaults to null, and the token defaults to CancellationToken.None.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater
{
    public interface IUpdateProvider
    {
        #region Public methods

        Task DownloadAndExecuteAsync(
            VersionInfo versionInfo,
            string downloadAddress,
            IProgress<int> progressChanged = default,
            CancellationToken cancellationToken = default);

        #endregion
    }
}
