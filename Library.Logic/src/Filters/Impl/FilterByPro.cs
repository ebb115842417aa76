namespace Library.Logic.Filters.Impl
{
    public class FilterByPro : FlagFilter, IFilterByPro
    {
        public void FilterOnlyPro() => SetApplied(true);

        public void CleanFilterOnlyPro() => SetApplied(false);
    }
}
