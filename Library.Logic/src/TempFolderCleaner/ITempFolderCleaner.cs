/*
 * Declares one parameterless, synchronous Execute with no return value.
 */
namespace Library.Logic.TempFolderCleaner
{
    public interface ITempFolderCleaner
    {
        #region Public methods

        void Execute();

        #endregion
    }
}
