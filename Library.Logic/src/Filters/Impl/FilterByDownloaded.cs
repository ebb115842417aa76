namespace Library.Logic.Filters.Impl
{
    public class FilterByDownloaded : FlagFilter, IFilterByDownloaded
    {
        public void FilterOnlyDownloaded() => SetApplied(true);

        public void CleanFilterOnlyDownloaded() => SetApplied(false);
    }
}
