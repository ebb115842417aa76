/*
 * Contract for limiting items to Pro ones, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByPro
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyPro();

        void CleanFilterOnlyPro();
    }
}
