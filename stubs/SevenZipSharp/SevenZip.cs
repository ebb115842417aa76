// Replacement of SevenZipSharp (namespace SevenZip), which is not served here and needs a native
// 7z.dll: the members that 007_LibraryArchives calls, handing the work to SharpCompress, which reads
// 7z, zip, rar and tar archives and writes zip archives.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Writers;
using SharpCompress.Writers.Zip;

namespace SevenZip
{
    public enum OutArchiveFormat
    {
        Zip
    }

    public enum CompressionMethod
    {
        Lzma2
    }

    public enum CompressionLevel
    {
        Ultra
    }

    public enum CompressionMode
    {
        Create
    }

    public abstract class SevenZipBase
    {
        /// <summary>
        /// Names the native library; SharpCompress needs none, so there is nothing to load.
        /// </summary>
        public static void SetLibraryPath(string libraryPath)
        {
        }
    }

    public class SevenZipCompressor : SevenZipBase
    {
        public OutArchiveFormat ArchiveFormat { get; set; }

        public CompressionMethod CompressionMethod { get; set; }

        public CompressionLevel CompressionLevel { get; set; }

        public CompressionMode CompressionMode { get; set; }

        /// <summary>
        /// Writes a new archive of the streams under their names; zip has no LZMA2, so its entries are LZMA.
        /// </summary>
        public void CompressStreamDictionary(Dictionary<string, Stream> streamDictionary, Stream archiveStream, string password)
        {
            if (!string.IsNullOrEmpty(password)) throw new NotSupportedException("Encrypted archives are not written.");

            using (var writer = new ZipWriter(archiveStream, new ZipWriterOptions(CompressionType.LZMA) { LeaveStreamOpen = true }))
            {
                foreach (var entry in streamDictionary)
                {
                    writer.Write(entry.Key, entry.Value);
                }
            }
        }
    }

    public class ArchiveFileInfo
    {
        public string FileName { get; internal set; }

        public bool IsDirectory { get; internal set; }
    }

    public class SevenZipExtractor : SevenZipBase, IDisposable
    {
        private readonly IArchive _archive;

        public SevenZipExtractor(string archiveFullName)
        {
            _archive = ArchiveFactory.Open(archiveFullName);
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData =>
            _archive.Entries.Select(entry => new ArchiveFileInfo { FileName = entry.Key, IsDirectory = entry.IsDirectory }).ToList().AsReadOnly();

        public ReadOnlyCollection<string> ArchiveFileNames => _archive.Entries.Select(entry => entry.Key).ToList().AsReadOnly();

        /// <summary>
        /// Writes the content of the entry of that name to the stream.
        /// </summary>
        public void ExtractFile(string fileName, Stream stream)
        {
            var entry = _archive.Entries.FirstOrDefault(e => e.Key == fileName && !e.IsDirectory)
                        ?? throw new ArgumentOutOfRangeException(nameof(fileName), $"No file {fileName} in the archive.");
            entry.WriteTo(stream);
        }

        public void Dispose() => _archive.Dispose();
    }
}
