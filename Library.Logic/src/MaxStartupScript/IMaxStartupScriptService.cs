/*
 * Declares one parameterless, synchronous Execute with no return value.
 */
namespace Library.Logic.MaxStartupScript
{
    public interface IMaxStartupScriptService
    {
        #region Public methods

        void Execute();

        #endregion
    }
}
