using System;

namespace Library.Wpf.Helpers
{
    public interface IDispatcherHelper
    {
        /// <summary>
        /// Runs the action on the UI thread: at once when called there, else queued.
        /// </summary>
        void CheckBeginInvokeOnUI(Action action);
    }
}
