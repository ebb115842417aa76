using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Library.Archives;
using Xunit;

namespace Library.Tests.Archives
{
    public class ArchiveTests : IDisposable
    {
        private readonly SevenZipArchiveExtractor _extractor = new SevenZipArchiveExtractor();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "archive-tests-" + Guid.NewGuid().ToString("N"));

        public ArchiveTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private async Task<string> PackAsync(params (string Name, string Text)[] files)
        {
            var onDisk = Path.Combine(_folder, "on-disk.txt");
            File.WriteAllText(onDisk, "from a file");
            var archive = await _extractor.CompressAsync(
                new[] { new FileByPath { SourceFilePath = onDisk, DestinationFileName = "maps/file.txt" } },
                files.Select(file => new FileByContent { DestinationFileName = file.Name, SourceFileContent = Encoding.GetEncoding(1251).GetBytes(file.Text) }));
            Assert.False(archive.IsFaulted, archive.Exception?.ToString());
            return archive.Value;
        }

        [Fact]
        public async Task PackedFilesAreListedReadAndExtracted()
        {
            var archive = await PackAsync(("model.max", "модель"));
            Assert.Equal("7z", Encoding.ASCII.GetString(File.ReadAllBytes(archive), 0, 2));
            Assert.Equal(new[] { "maps/file.txt", "model.max" }, (await _extractor.GetFileNamesAsync(archive)).Value.OrderBy(n => n));
            Assert.Equal("модель", (await _extractor.GetFileContentAsync(archive, "model.max", Encoding.GetEncoding(1251))).Value);
            Assert.Equal("from a file", Encoding.UTF8.GetString((await _extractor.GetFileContentAsync(archive, "maps/file.txt")).Value));

            var progress = new List<int>();
            var destination = Path.Combine(_folder, "out");
            Assert.True((await _extractor.ExtractAsync(archive, destination, new SynchronousProgress(progress))).Value);
            Assert.Equal("from a file", File.ReadAllText(Path.Combine(destination, "maps", "file.txt")));
            Assert.Equal(new[] { 0, 50 }, progress);
            File.Delete(archive);
        }

        [Fact]
        public async Task EscapingEntriesAndMissingArchivesFail()
        {
            var archive = await PackAsync(("../escaped.txt", "outside"));
            var extracted = await _extractor.ExtractAsync(archive, Path.Combine(_folder, "out"));
            Assert.IsType<InvalidDataException>(extracted.Exception);
            Assert.False(File.Exists(Path.Combine(_folder, "escaped.txt")));
            File.Delete(archive);

            var missing = Path.Combine(_folder, "missing.7z");
            Assert.True((await _extractor.GetFileNamesAsync(missing)).IsFaulted);
            Assert.True((await _extractor.ExtractAsync(missing, _folder)).IsFaulted);
            Assert.True((await _extractor.GetFileContentAsync(missing, "x")).IsFaulted);

            var cancelled = _extractor.GetFileNamesAsync(missing, new CancellationToken(true));
            Assert.Same(cancelled, await Task.WhenAny(cancelled, Task.Delay(5000)));
            Assert.True(cancelled.IsCanceled);
        }

        /// <summary>
        /// Keeps each report in order, as it is made.
        /// </summary>
        private sealed class SynchronousProgress : IProgress<int>
        {
            private readonly List<int> _reports;

            public SynchronousProgress(List<int> reports) => _reports = reports;

            public void Report(int value) => _reports.Add(value);
        }
    }
}
