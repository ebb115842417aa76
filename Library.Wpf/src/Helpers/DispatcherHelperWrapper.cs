using System;
using GalaSoft.MvvmLight.Threading;

namespace Library.Wpf.Helpers
{
    /// <summary>
    /// MvvmLight's <see cref="DispatcherHelper"/>, which the UI thread initialises.
    /// </summary>
    public class DispatcherHelperWrapper : IDispatcherHelper
    {
        public void CheckBeginInvokeOnUI(Action action) => DispatcherHelper.CheckBeginInvokeOnUI(action);
    }
}
