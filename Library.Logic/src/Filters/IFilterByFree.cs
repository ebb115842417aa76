/*
 * Contract for limiting items to free ones, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByFree
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyFree();

        void CleanFilterOnlyFree();
    }
}
