/*
 * Declares an async lookup, keyed by an email, that returns UpdateInfo wrapped in a TryResult.
 */
using System.Threading.Tasks;
using Library.Infrastructure;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Checkers
{
    public interface IUpdateChecker
    {
        #region Public methods

        Task<TryResult<UpdateInfo>> GetUpdateInfoAsync(string email);

        #endregion
    }
}
