namespace Library.Logic.Filters.Impl
{
    public class FilterByFree : FlagFilter, IFilterByFree
    {
        public void FilterOnlyFree() => SetApplied(true);

        public void CleanFilterOnlyFree() => SetApplied(false);
    }
}
