/*
 * Declares asynchronous archive operations: building an archive from files on disk and in-memory
 * bytes, extracting a whole archive to a directory with optional percent progress, listing entry
 * names, and reading one entry as raw bytes or decoded text. Each call wraps its outcome in a
 * TryResult and takes an optional cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;

namespace Library.Archives
{
    public interface IArchiveExtractor
    {
        #region Methods

        Task<TryResult<string>> CompressAsync(IEnumerable<FileByPath> filesByPath,
                                              IEnumerable<FileByContent> filesByContent,
                                              CancellationToken cancellationToken = default(CancellationToken));

        Task<TryResult<bool>> ExtractAsync(string archivePath, string destinationDirectory, IProgress<int> progress = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<TryResult<string[]>> GetFileNamesAsync(string archivePath, CancellationToken cancellationToken = default(CancellationToken));

        Task<TryResult<byte[]>> GetFileContentAsync(string archivePath, string archiveFileName, CancellationToken cancellationToken = default(CancellationToken));

        Task<TryResult<string>> GetFileContentAsync(string archivePath, string archiveFileName, Encoding encoding, CancellationToken cancellationToken = default(CancellationToken));

        #endregion Methods
    }
}
