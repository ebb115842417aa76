/*
 * Holds visibility for the download and clear-cache buttons of the item view, each backed by its
 * own AllowerWithCounterHelper whose IsAllowed is reported as the visibility. No change events are
 * exposed, so callers have to read IsDownloadVisible or IsClearCacheVisible again after awaiting a
 * Visible or Collapse call.
 */
using System.Threading.Tasks;
using Library.Logic.Helpers;

namespace Library.Logic.Buttons
{
    public class ButtonsInShowItemVisibilityProvider : IButtonsInShowItemVisibilityProvider
    {
        private readonly AllowerWithCounterHelper _collapseDownloadButtonHelper = new AllowerWithCounterHelper();
        private readonly AllowerWithCounterHelper _collapseClearCacheButtonHelper = new AllowerWithCounterHelper();
        
        public bool IsDownloadVisible => _collapseDownloadButtonHelper.IsAllowed;
        public bool IsClearCacheVisible => _collapseClearCacheButtonHelper.IsAllowed;

        public Task VisibleDownloadAsync()
        {
            return _collapseDownloadButtonHelper.AllowAsync();
        }

        public Task CollapseDownloadAsync()
        {
            return _collapseDownloadButtonHelper.DisallowAsync();
        }

        public Task VisibleClearCacheAsync()
        {
            return _collapseClearCacheButtonHelper.AllowAsync();
        }

        public Task CollapseClearCacheAsync()
        {
            return _collapseClearCacheButtonHelper.DisallowAsync();
        }
    }
}
