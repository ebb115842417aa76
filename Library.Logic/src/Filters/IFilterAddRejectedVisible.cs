/*
 * Contract for showing or hiding the rejected-items filter control, with a change event.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterAddRejectedVisible
    {
        bool IsFilterVisible { get; }

        event EventHandler FilterVisibleChanged;

        void ShowRejectedFilter();

        void HideRejectedFilter();
    }
}
