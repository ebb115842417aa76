using System;
using System.Threading;
using System.Threading.Tasks;
using Library.Infrastructure.Extensions;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// Shows the rejected items; a started delayed clean turns it off after a while unless it is cancelled.
    /// </summary>
    public class FilterAddRejected : FlagFilter, IFilterAddRejected
    {
        private static readonly TimeSpan CleanDelay = TimeSpan.FromSeconds(10);

        private CancellationTokenSource _cleanTokenSource;

        public void FilterShowRejected()
        {
            CancelCleanFilterShowRejectedWithDelay();
            SetApplied(true);
        }

        public void CleanFilterShowRejected()
        {
            CancelCleanFilterShowRejectedWithDelay();
            SetApplied(false);
        }

        public void StartCleanFilterShowRejectedWithDelay()
        {
            CancelCleanFilterShowRejectedWithDelay();
            var tokenSource = _cleanTokenSource = new CancellationTokenSource();
            Task.Delay(CleanDelay, tokenSource.Token)
                .ContinueWith(_ => SetApplied(false), tokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .FireAndForgetSafeAsync();
        }

        public void CancelCleanFilterShowRejectedWithDelay()
        {
            Interlocked.Exchange(ref _cleanTokenSource, null)?.Cancel();
        }
    }
}
