/*
 * Contract for limiting items to purchased ones, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByPurchased
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        void FilterOnlyPurchased();

        void CleanFilterOnlyPurchased();
    }
}
