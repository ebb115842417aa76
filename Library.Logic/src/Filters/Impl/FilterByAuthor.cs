namespace Library.Logic.Filters.Impl
{
    public class FilterByAuthor : FlagFilter, IFilterByAuthor
    {
        public string? AuthorId { get; private set; }

        public string? AuthorName { get; private set; }

        public void FilterOnlyAuthor(string authorId, string authorName)
        {
            AuthorId = authorId;
            AuthorName = authorName;
            Reapply();
        }

        public void CleanFilterOnlyAuthor()
        {
            AuthorId = null;
            AuthorName = null;
            SetApplied(false);
        }
    }
}
