// Replacement of SevenZipSharp (namespace SevenZip), which is not served here and needs a native
// 7z.dll: the members that Library.Archives calls, handing the work to SharpCompress, which reads
// 7z, zip, rar and tar archives and encodes LZMA; the 7z container around it is written here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using SharpCompress.Archives;
using SharpCompress.Compressors.LZMA;
using SharpCompress.Crypto;

namespace SevenZip
{
    public enum OutArchiveFormat
    {
        SevenZip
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
        /// Writes a new 7z archive of the streams under their names, packed together as one LZMA
        /// stream (SharpCompress encodes no LZMA2).
        /// </summary>
        public void CompressStreamDictionary(Dictionary<string, Stream> streamDictionary, Stream archiveStream, string password)
        {
            if (!string.IsNullOrEmpty(password)) throw new NotSupportedException("Encrypted archives are not written.");

            var sizes = new List<long>();
            var crcs = new List<uint>();
            var packed = new MemoryStream();
            byte[] properties;
            using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
            {
                foreach (var entry in streamDictionary)
                {
                    var content = new MemoryStream();
                    entry.Value.CopyTo(content);
                    var bytes = content.ToArray();
                    sizes.Add(bytes.Length);
                    crcs.Add(Crc32Stream.Compute(bytes));
                    lzma.Write(bytes, 0, bytes.Length);
                }

                properties = lzma.Properties;
            }

            var packedBytes = packed.ToArray();
            var header = new MemoryStream();
            void Bytes(params byte[] values) => header.Write(values, 0, values.Length);
            void Number(long value)
            {
                if (value < 0x80) Bytes((byte)value);
                else { Bytes(0xFF); Bytes(BitConverter.GetBytes(value)); }
            }

            // Header, main streams: one packed stream, one folder of one LZMA coder (03 01 01) and its properties.
            Bytes(0x01, 0x04, 0x06);
            Number(0);
            Number(1);
            Bytes(0x09);
            Number(packedBytes.Length);
            Bytes(0x00, 0x07, 0x0B, 0x01, 0x00, 0x01, 0x23, 0x03, 0x01, 0x01);
            Number(properties.Length);
            Bytes(properties);
            Bytes(0x0C);
            Number(sizes.Sum());
            Bytes(0x00);
            // Sub-streams: one per file, the sizes of all but the last, and every CRC.
            Bytes(0x08, 0x0D);
            Number(sizes.Count);
            Bytes(0x09);
            sizes.Take(sizes.Count - 1).ToList().ForEach(Number);
            Bytes(0x0A, 0x01);
            crcs.ForEach(crc => Bytes(BitConverter.GetBytes(crc)));
            Bytes(0x00, 0x00);
            // Files: their names, UTF-16 with a terminating zero each.
            var names = Encoding.Unicode.GetBytes(string.Concat(streamDictionary.Keys.Select(name => name + "\0")));
            Bytes(0x05);
            Number(sizes.Count);
            Bytes(0x11);
            Number(names.Length + 1);
            Bytes(0x00);
            Bytes(names);
            Bytes(0x00, 0x00);

            var headerBytes = header.ToArray();
            var startHeader = BitConverter.GetBytes((long)packedBytes.Length)
                .Concat(BitConverter.GetBytes((long)headerBytes.Length))
                .Concat(BitConverter.GetBytes(Crc32Stream.Compute(headerBytes))).ToArray();
            var signature = new byte[] { (byte)'7', (byte)'z', 0xBC, 0xAF, 0x27, 0x1C, 0x00, 0x04 }
                .Concat(BitConverter.GetBytes(Crc32Stream.Compute(startHeader))).Concat(startHeader).ToArray();
            archiveStream.Write(signature, 0, signature.Length);
            archiveStream.Write(packedBytes, 0, packedBytes.Length);
            archiveStream.Write(headerBytes, 0, headerBytes.Length);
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
