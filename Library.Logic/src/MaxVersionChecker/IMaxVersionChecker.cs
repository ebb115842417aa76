/*
 * Declares a predicate that judges a version given as a string and returns a plain bool.
 */
namespace Library.Logic.MaxVersionChecker
{
    public interface IMaxVersionChecker
    {
        #region Public methods

        bool IsSupportedVersion(string version);

        #endregion
    }
}
