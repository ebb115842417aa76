/*
 * Contract for limiting items to paid ones, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByPaid
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyPaid();

        void CleanFilterOnlyPaid();
    }
}
