namespace Library.Logic.Filters.Impl
{
    public class FilterByHasWebsite : FlagFilter, IFilterByHasWebsite
    {
        public void FilterOnlyHasWebsite() => SetApplied(true);

        public void CleanFilterOnlyHasWebsite() => SetApplied(false);
    }
}
