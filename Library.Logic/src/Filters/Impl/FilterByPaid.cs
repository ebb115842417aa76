namespace Library.Logic.Filters.Impl
{
    public class FilterByPaid : FlagFilter, IFilterByPaid
    {
        public void FilterOnlyPaid() => SetApplied(true);

        public void CleanFilterOnlyPaid() => SetApplied(false);
    }
}
