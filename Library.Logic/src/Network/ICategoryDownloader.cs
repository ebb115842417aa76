/*
 * Declares one async download of a CategoryItem into a path, returning a list of
 * CategoryDownloadState values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Library.Logic.Network
{
    public interface ICategoryDownloader
    {
        #region Public methods

        /// <summary>
        /// topPopular is nullable. Progress reports Tuple&lt;int, int&gt; pairs and defaults to
        /// null, and the token defaults to CancellationToken.None, so both can be omitted.
        /// </summary>
        Task<List<Library.Logic.Network.Models.CategoryDownloadState>> DownloadCategoryAsync(
            Library.Domain.Models.CategoryItem categoryItem,
            string pathToSave,
            bool overwrite,
            bool splitByVendors,
            bool onlyWithoutAdditionalImages,
            int? topPopular,
            IProgress<Tuple<int, int>> progress = default,
            CancellationToken cancellationToken = default);

        #endregion
    }
}
