/*
 * Tracks whether the add-rejected filter is visible as a bool that starts false, and raises
 * FilterVisibleChanged only when a show or hide call actually changes it.
 */
using System;

namespace Library.Logic.Filters.Impl
{
    public class FilterAddRejectedVisible : 
        IFilterAddRejectedVisible
    {
        public bool IsFilterVisible { get; private set; }

        public event EventHandler FilterVisibleChanged;

        public void ShowRejectedFilter()
        {
            // Guard clause: a repeated ShowRejectedFilter call neither changes state nor raises
            // the event, so listeners see one notification per transition.
            if (IsFilterVisible)
            {
                return;
            }

            IsFilterVisible = true;

            FilterVisibleChanged?.Invoke(this, EventArgs.Empty);
        }

        public void HideRejectedFilter()
        {
            // Mirror of the show guard, so hiding an already hidden filter raises nothing.
            if (!IsFilterVisible)
            {
                return;
            }

            IsFilterVisible = false;

            FilterVisibleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
