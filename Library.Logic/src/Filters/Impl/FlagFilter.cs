using System;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// A filter that is on or off; FilterChanged fires when it flips.
    /// </summary>
    public abstract class FlagFilter
    {
        public bool IsFilterApplied { get; private set; }

        public event EventHandler FilterChanged;

        protected void SetApplied(bool isApplied)
        {
            if (IsFilterApplied == isApplied)
            {
                return;
            }

            IsFilterApplied = isApplied;
            RaiseFilterChanged();
        }

        /// <summary>
        /// Turns the filter on, or tells that its values changed when it is on already.
        /// </summary>
        protected void Reapply()
        {
            if (IsFilterApplied) RaiseFilterChanged();
            else SetApplied(true);
        }

        private void RaiseFilterChanged() => FilterChanged?.Invoke(this, EventArgs.Empty);
    }
}
