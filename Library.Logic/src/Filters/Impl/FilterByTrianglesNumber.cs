namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// An inclusive range; a missing end is open.
    /// </summary>
    public class FilterByTrianglesNumber : FlagFilter, IFilterByTrianglesNumber
    {
        public int? EndRange { get; private set; }

        public int? BeginRange { get; private set; }

        public void FilterOnlyTrianglesNumberRange(int? beginRange, int? endRange)
        {
            BeginRange = beginRange;
            EndRange = endRange;
            Reapply();
        }

        public void CleanFilterOnlyTrianglesNumberRange()
        {
            BeginRange = null;
            EndRange = null;
            SetApplied(false);
        }
    }
}
