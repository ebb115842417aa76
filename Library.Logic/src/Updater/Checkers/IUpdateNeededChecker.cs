/*
 * Declares a bool comparison of a current VersionInfo against an UpdateInfo, the types the two
 * builders produce.
 */
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Checkers
{
    public interface IUpdateNeededChecker
    {
        #region Public methods
        
        bool CheckIsUpdateNeeded(VersionInfo current, UpdateInfo updateInfo);

        #endregion
    }
}
