/*
 * Contract for limiting items to downloaded ones, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByDownloaded
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyDownloaded();

        void CleanFilterOnlyDownloaded();
    }
}
