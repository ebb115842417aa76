/*
 * Contract for limiting items to a triangle-count range. Either bound may be null, which leaves
 * that side open.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByTrianglesNumber
    {
        bool IsFilterApplied { get; }

        int? EndRange { get; }

        int? BeginRange { get; }

        event EventHandler FilterChanged;

        void FilterOnlyTrianglesNumberRange(int? beginRange, int? endRange);

        void CleanFilterOnlyTrianglesNumberRange();
    }
}
