using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Infrastructure.Network
{
    public interface ISimpleFileDownloader
    {
        /// <summary>
        /// Downloads the address into the file and gives the response headers.
        /// </summary>
        Task<TryResult<IDictionary<string, string>>> TryDownloadFileAsync(string address, string fileName,
            bool replaceFile = true, IProgress<int> progress = null, IReadOnlyDictionary<string, string> headers = null,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
