/*
 * Implements the archive operations on the SevenZipSharp wrapper around the native 7-Zip library,
 * whose path the static constructor sets once. Each public method creates a TaskCompletionSource,
 * queues a private worker with Task.Run and returns the source's task. Every worker catches all
 * exceptions and completes that task with a success or failed TryResult. The returned task is
 * cancelled only when the token fires before the worker starts. The read methods open the archive
 * anew on each call and share one generic worker that converts the extracted bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using SevenZip;

namespace Library.Archives
{
    public class SevenZipArchiveExtractor : IArchiveExtractor
    {
        #region Constructors

        /// <summary>
        /// A 4-byte IntPtr means a 32-bit process, so the x86 copy of 7z.dll is chosen, otherwise
        /// the x64 copy; both are looked up below the entry assembly's directory.
        /// </summary>
        static SevenZipArchiveExtractor()
        {
            SevenZipBase.SetLibraryPath(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly()?.Location).EmptyIfNull(),
                                                     IntPtr.Size == 4
                                                         ? "x86\\7z.dll"
                                                         : "x64\\7z.dll"));
        }

        #endregion Constructors

        #region Public Methods and Operators

        /// <summary>
        /// The token only keeps the job from starting, and then the task is cancelled; once it runs,
        /// it finishes and completes the task with success or failure.
        /// </summary>
        public Task<TryResult<string>> CompressAsync(IEnumerable<FileByPath> filesByPath, IEnumerable<FileByContent> filesByContent, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<TryResult<string>> tcs = new TaskCompletionSource<TryResult<string>>();

            Task.Run(() => CompressArchive(filesByPath, filesByContent, tcs), cancellationToken)
                .ContinueWith(task => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);

            return tcs.Task;
        }

        public Task<TryResult<bool>> ExtractAsync(string archivePath, string destinationDirectory, IProgress<int> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<TryResult<bool>> tcs = new TaskCompletionSource<TryResult<bool>>();

            // Cancellation works as in CompressAsync: once the worker has begun, a fired token no
            // longer stops it, and it keeps writing files until it succeeds or fails.
            Task.Run(() => ExtractArchive(archivePath, destinationDirectory, progress, tcs), cancellationToken)
                .ContinueWith(task => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);

            return tcs.Task;
        }

        public Task<TryResult<string[]>> GetFileNamesAsync(string archivePath, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<TryResult<string[]>> tcs = new TaskCompletionSource<TryResult<string[]>>();

            Task.Run(() => GetFileNames(archivePath, tcs), cancellationToken)
                .ContinueWith(task => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled).FireAndForgetSafeAsync();

            return tcs.Task;
        }

        public Task<TryResult<byte[]>> GetFileContentAsync(string archivePath, string archiveFileName, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<TryResult<byte[]>> tcs = new TaskCompletionSource<TryResult<byte[]>>();

            // The identity converter makes the shared GetContent worker hand back the extracted
            // bytes unchanged.
            Task.Run(() => GetContent(archivePath, archiveFileName, tcs, b => b), cancellationToken)
                .ContinueWith(task => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled).FireAndForgetSafeAsync();

            return tcs.Task;
        }

        public Task<TryResult<string>> GetFileContentAsync(string archivePath, string archiveFileName, Encoding encoding, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<TryResult<string>> tcs = new TaskCompletionSource<TryResult<string>>();

            // A null encoding falls back to UTF-8 at decode time, so the bytes 0x68 0x69 become
            // "hi".
            Task.Run(() => GetContent(archivePath, archiveFileName, tcs, b => (encoding ?? Encoding.UTF8).GetString(b)), cancellationToken)
                .ContinueWith(task => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled).FireAndForgetSafeAsync();

            return tcs.Task;
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Both lists feed one dictionary keyed by destination name, with path files added first,
        /// so a name used in both lists makes the later content Add throw and the whole call fail.
        /// On success the caller receives the path of the temp file and owns it.
        /// </summary>
        private static void CompressArchive(IEnumerable<FileByPath> filesByPath, IEnumerable<FileByContent> filesByContent, TaskCompletionSource<TryResult<string>> taskCompletionSource)
        {
            // Create the temporary archive path.
            var tempPath = Path.Combine(Path.GetTempPath(), $"temp-model-{Guid.NewGuid()}.7z");
            // Create the data.
            var streamDictionary = new Dictionary<string, Stream>();

            try
            {
                // Create the compressor.
                var sevenZipCompressor = new SevenZipCompressor
                                         {
                                             ArchiveFormat = OutArchiveFormat.SevenZip,
                                             CompressionMethod = CompressionMethod.Lzma2,
                                             CompressionLevel = CompressionLevel.Ultra,
                                             CompressionMode = CompressionMode.Create,
                                         };

                // Add the files by path.
                if (filesByPath != null)
                {
                    // A duplicate destination name makes Add throw before its file is opened;
                    // streams opened before that point are disposed on that path too.
                    filesByPath.ForEach(file => streamDictionary.Add(file.DestinationFileName, streamDictionary.ContainsKey(file.DestinationFileName) ? null : File.OpenRead(file.SourceFilePath)));
                }

                // Add the files by content.
                if (filesByContent != null)
                {
                    // MemoryStream wraps the byte array without copying it; a null
                    // SourceFileContent makes the constructor throw, which fails the call.
                    filesByContent.ForEach(file => streamDictionary.Add(file.DestinationFileName, new MemoryStream(file.SourceFileContent)));
                }

                // Create the temporary model which contains the compressed archive.
                using (FileStream fileStream = File.Create(tempPath))
                {
                    // The archive is completely written and its file closed before the source
                    // streams are disposed.
                    sevenZipCompressor.CompressStreamDictionary(streamDictionary, fileStream, "");
                }

                // Dispose all streams.
                streamDictionary.Values.ForEach(stream => stream.Dispose());

                // Return the temporary archive path.
                taskCompletionSource.SetResult(tempPath);
            }
            catch (Exception exception)
            {
                // Any failure, including a missing source file or a duplicate name, becomes a
                // failed result, never an exception; the opened streams are disposed and the
                // partial archive is removed.
                streamDictionary.Values.ForEach(stream => stream.Dispose());
                tempPath.RemoveFileSafe();
                taskCompletionSource.SetResult(exception.ToFailedTryResult());
            }
        }

        /// <summary>
        /// Entries are written one at a time, so a failure part way leaves the files already
        /// written in place and still returns a failed result. A null destinationDirectory fails
        /// the same way when GetDestinationFilePath reads its Length.
        /// </summary>
        private static void ExtractArchive(string archivePath, string destinationDirectory, IProgress<int> progress, TaskCompletionSource<TryResult<bool>> taskCompletionSource)
        {
            try
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(archivePath))
                {
                    int counter = 0;
                    // Directories are left out of the count, so the percentage covers files only;
                    // with zero files the loop never runs, and the division never sees a zero
                    // count.
                    int count = extractor.ArchiveFileData.Count(archiveFileInfo => !archiveFileInfo.IsDirectory);
                    foreach (var sourceFile in extractor.ArchiveFileData.Where(archiveFileInfo => !archiveFileInfo.IsDirectory))
                    {
                        // Progress is reported before each file as the share already finished:
                        // with 3 files the reports are 0, 33 and 66 by integer division, and no
                        // 100 follows the last file.
                        if (progress != null)
                        {
                            // Calculate the progress.
                            progress.Report(counter * 100 / count);
                        }

                        // Calculate the destination file path.
                        var destinationFilePath = GetDestinationFilePath(destinationDirectory, sourceFile.FileName);

                        // Create the directory path if missing.
                        Path.GetDirectoryName(destinationFilePath).CreateDirectoryIfMissing();

                        // Extract the path into the file path.
                        using (FileStream destinationFileStream = File.Create(destinationFilePath))
                        {
                            // File.Create truncates any existing file of that name, so repeated
                            // extraction overwrites earlier output.
                            extractor.ExtractFile(sourceFile.FileName, destinationFileStream);
                        }

                        counter++;
                    }
                }

                // Set the success.
                taskCompletionSource.SetResult(true.ToTryResult());
            }
            catch (Exception exception)
            {
                taskCompletionSource.SetResult(exception.ToFailedTryResult());
            }
        }

        /// <summary>
        /// Resolves an entry name under the destination and throws when it lands outside it; an
        /// empty destination means the current directory. The trailing separator stops a sibling
        /// such as C:\out2 from passing the case-insensitive prefix test for C:\out. For example,
        /// C:\out with ..\x.txt resolves to C:\x.txt, which fails the test.
        /// </summary>
        private static string GetDestinationFilePath(string destinationDirectory, string fileName)
        {
            var basePath = Path.GetFullPath(destinationDirectory.Length == 0 ? "." : destinationDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException($"The archive entry '{fileName}' lies outside the destination directory.");
            }

            return fullPath;
        }

        /// <summary>
        /// Names are returned as the library lists them, without the directory filtering
        /// ExtractArchive applies, and the array converts implicitly to a successful TryResult.
        /// </summary>
        private static void GetFileNames(string archivePath, TaskCompletionSource<TryResult<string[]>> taskCompletionSource)
        {
            try
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(archivePath))
                {
                    // Get the file names.
                    taskCompletionSource.SetResult(extractor.ArchiveFileNames.ToArray());
                }
            }
            catch (Exception exception)
            {
                taskCompletionSource.SetResult(exception.ToFailedTryResult());
            }
        }

        /// <summary>
        /// Extracts the named entry entirely into memory, then getResult turns the byte array into
        /// the caller's result type; an exception from either step becomes a failed result.
        /// </summary>
        private static void GetContent<TResult>(string archivePath, string archiveFileName, TaskCompletionSource<TryResult<TResult>> taskCompletionSource, Func<byte[], TResult> getResult)
        {
            try
            {
                using (SevenZipExtractor extractor = new SevenZipExtractor(archivePath))
                {
                    using (MemoryStream embeddedFileStream = new MemoryStream())
                    {
                        extractor.ExtractFile(archiveFileName, embeddedFileStream);
                        taskCompletionSource.SetResult(getResult(embeddedFileStream.ToArray()));
                    }
                }
            }
            catch (Exception exception)
            {
                taskCompletionSource.SetResult(exception.ToFailedTryResult());
            }
        }

        #endregion Methods
    }
}
