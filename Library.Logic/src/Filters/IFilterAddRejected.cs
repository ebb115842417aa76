/*
 * Contract for the show-rejected filter. It can be applied, cleared at once, or cleared after a
 * delay that can be cancelled.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterAddRejected
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterShowRejected();

        void CleanFilterShowRejected();

        void StartCleanFilterShowRejectedWithDelay();

        void CancelCleanFilterShowRejectedWithDelay();
    }
}
