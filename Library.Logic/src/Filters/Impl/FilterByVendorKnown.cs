using System.Linq;
using Library.Common;

namespace Library.Logic.Filters.Impl
{
    /// <summary>
    /// Known vendors are all but the ones ConfigurationTokens leaves out.
    /// </summary>
    public class FilterByVendorKnown : FlagFilter, IFilterByVendorKnown
    {
        public bool IsVendorIdKnown(int? id) => id.HasValue && !ConfigurationTokens.VendorKnownFilterExcludedIds.Contains(id.Value);

        public void FilterOnlyVendorKnown() => SetApplied(true);

        public void CleanFilterOnlyVendorKnown() => SetApplied(false);
    }
}
