/*
 * Contract for limiting items to known vendors. It also offers a check of whether a given vendor
 * id is known.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByVendorKnown
    {
        bool IsFilterApplied { get; }

        event EventHandler FilterChanged;

        bool IsVendorIdKnown(int? id);

        void FilterOnlyVendorKnown();

        void CleanFilterOnlyVendorKnown();
    }
}
