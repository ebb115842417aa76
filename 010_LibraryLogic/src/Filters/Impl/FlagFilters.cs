using System.Linq;
using Library.Common;

namespace Library.Logic.Filters.Impl
{
    public class FilterByDownloaded : FlagFilter, IFilterByDownloaded
    {
        public void FilterOnlyDownloaded() => SetApplied(true);

        public void CleanFilterOnlyDownloaded() => SetApplied(false);
    }

    public class FilterByFree : FlagFilter, IFilterByFree
    {
        public void FilterOnlyFree() => SetApplied(true);

        public void CleanFilterOnlyFree() => SetApplied(false);
    }

    public class FilterByHasWebsite : FlagFilter, IFilterByHasWebsite
    {
        public void FilterOnlyHasWebsite() => SetApplied(true);

        public void CleanFilterOnlyHasWebsite() => SetApplied(false);
    }

    public class FilterByPaid : FlagFilter, IFilterByPaid
    {
        public void FilterOnlyPaid() => SetApplied(true);

        public void CleanFilterOnlyPaid() => SetApplied(false);
    }

    public class FilterByPro : FlagFilter, IFilterByPro
    {
        public void FilterOnlyPro() => SetApplied(true);

        public void CleanFilterOnlyPro() => SetApplied(false);
    }

    public class FilterByPurchased : FlagFilter, IFilterByPurchased
    {
        public void FilterOnlyPurchased() => SetApplied(true);

        public void CleanFilterOnlyPurchased() => SetApplied(false);
    }

    /// <summary>
    /// Known vendors are all but the ones ConfigurationTokens leaves out.
    /// </summary>
    public class FilterByVendorKnown : FlagFilter, IFilterByVendorKnown
    {
        public bool IsVendorIdKnown(int? id) => id.HasValue && !ConfigurationTokens.VendorKnownFilterExcludedIds.Contains(id.Value);

        public void FilterOnlyVendorKnown() => SetApplied(true);

        public void CleanFilterOnlyVendorKnown() => SetApplied(false);
    }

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

    public class FilterByGrade : FlagFilter, IFilterByGrade
    {
        public int? OnlyGradeEquals { get; private set; }

        public void FilterOnlyGradeEquals(int grade)
        {
            OnlyGradeEquals = grade;
            Reapply();
        }

        public void CleanFilterOnlyGrade()
        {
            OnlyGradeEquals = null;
            SetApplied(false);
        }
    }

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
