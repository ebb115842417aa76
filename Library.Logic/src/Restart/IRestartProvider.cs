/*
 * Declares a single parameterless, synchronous RestartApp with no return value.
 */
namespace Library.Logic.Restart
{
    public interface IRestartProvider
    {
        #region Public methods

        void RestartApp();

        #endregion
    }
}
