/*
 * Contract for limiting items to one author. The author's id and name are exposed while the filter
 * is applied.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByAuthor
    {
        bool IsFilterApplied { get; }

        string? AuthorId { get; }

        string? AuthorName { get; }

        event EventHandler FilterChanged;

        void FilterOnlyAuthor(string authorId, string authorName);

        void CleanFilterOnlyAuthor();
    }
}
