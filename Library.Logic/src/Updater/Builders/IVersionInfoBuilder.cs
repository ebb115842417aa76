/*
 * Declares building a VersionInfo from a version string.
 */
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Builders
{
    public interface IVersionInfoBuilder
    {
        #region Public methods

        VersionInfo Build(string version);

        #endregion
    }
}
