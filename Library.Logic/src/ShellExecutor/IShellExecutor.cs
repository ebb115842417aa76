/*
 * Declares two synchronous Execute overloads: one takes a URI string, the other a file name plus
 * arguments.
 */
namespace Library.Logic.ShellExecutor
{
    public interface IShellExecutor
    {
        #region Public methods

        void Execute(string uri);

        void Execute(string filename, string arguments);

        #endregion
    }
}
