/*
 * Declares a get-only visibility flag, an event for its changes, and two async methods,
 * VisibleAsync and CollapseAsync, which are the only members here that act on visibility.
 */
using System;
using System.Threading.Tasks;

namespace Library.Logic.SendToMax
{
    public interface ISendToMaxVisibilityProvider
    {
        #region Public properties

        bool IsSendToMaxVisible { get; }

        #endregion

        #region Events

        event EventHandler SendToMaxVisibleChanged;

        #endregion

        #region Public methods

        Task VisibleAsync();

        Task CollapseAsync();

        #endregion
    }
}
