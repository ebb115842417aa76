/*
 * Carries a single loading on/off flag as event data for loading-state notifications.
 */
using System;

namespace Library.Logic.UpdateProviders
{
    public class IsLoadingEventArgs : EventArgs
    {
        public bool IsLoading { get; }

        public IsLoadingEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }
    }
}
