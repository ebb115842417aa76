/*
 * Contract for limiting items to those that have a website, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByHasWebsite
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyHasWebsite();

        void CleanFilterOnlyHasWebsite();
    }
}
