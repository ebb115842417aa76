namespace Library.Logic.Filters.Impl
{
    public class FilterByPurchased : FlagFilter, IFilterByPurchased
    {
        public void FilterOnlyPurchased() => SetApplied(true);

        public void CleanFilterOnlyPurchased() => SetApplied(false);
    }
}
