/*
 * Tracks whether four list-page buttons are shown: model loaded, download, clear cache and
 * downloading-on-error. Each button has its own AllowerWithCounterHelper. Its Is...Visible
 * property reads the helper's IsAllowed, its ...VisibleChanged event forwards subscriptions to the
 * helper's AllowedChanged, and its Visible... and Collapse... methods call AllowAsync and
 * DisallowAsync on that helper. The four helpers share no state, so changing one button never
 * raises another button's event.
 */
using System;
using System.Threading.Tasks;
using Library.Logic.Helpers;

namespace Library.Logic.Buttons
{
    public class ButtonsInListPageVisibilityProvider: IButtonsInListPageVisibilityProvider
    {
        /// <summary>
        /// One helper per button; despite the collapse in the field name, IsAllowed being true is
        /// reported as the button being visible.
        /// </summary>
        private readonly AllowerWithCounterHelper _collapseModelLoadedButtonHelper = new AllowerWithCounterHelper(); 
        private readonly AllowerWithCounterHelper _collapseDownloadButtonHelper = new AllowerWithCounterHelper();
        private readonly AllowerWithCounterHelper _collapseClearCacheButtonHelper = new AllowerWithCounterHelper();
        private readonly AllowerWithCounterHelper _collapseDownloadingOnErrorButtonHelper = new AllowerWithCounterHelper();

        public bool IsModelLoadedVisible => _collapseModelLoadedButtonHelper.IsAllowed;
        public bool IsDownloadVisible => _collapseDownloadButtonHelper.IsAllowed;
        public bool IsClearCacheVisible => _collapseClearCacheButtonHelper.IsAllowed;
        public bool IsDownloadingOnErrorVisible => _collapseDownloadingOnErrorButtonHelper.IsAllowed;

        /// <summary>
        /// These custom accessors keep no delegate in this class; a handler added here is attached
        /// directly to the helper, so it must be removed through the same event to detach it.
        /// </summary>
        public event EventHandler ModelLoadedVisibleChanged
        {
            add => _collapseModelLoadedButtonHelper.AllowedChanged += value;
            remove => _collapseModelLoadedButtonHelper.AllowedChanged -= value;
        }

        public event EventHandler DownloadVisibleChanged
        {
            add => _collapseDownloadButtonHelper.AllowedChanged += value;
            remove => _collapseDownloadButtonHelper.AllowedChanged -= value;
        }

        public event EventHandler ClearCacheVisibleChanged
        {
            add => _collapseClearCacheButtonHelper.AllowedChanged += value;
            remove => _collapseClearCacheButtonHelper.AllowedChanged -= value;
        }

        public event EventHandler DownloadingOnErrorVisibleChanged
        {
            add => _collapseDownloadingOnErrorButtonHelper.AllowedChanged += value;
            remove => _collapseDownloadingOnErrorButtonHelper.AllowedChanged -= value;
        }

        /// <summary>
        /// Passes the helper's task through without awaiting it, so completion timing and any
        /// exception come straight from the helper.
        /// </summary>
        public Task VisibleModelLoadedAsync()
        {
            return _collapseModelLoadedButtonHelper.AllowAsync();
        }

        public Task CollapseModelLoadedAsync()
        {
            return _collapseModelLoadedButtonHelper.DisallowAsync();
        }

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

        public Task VisibleDownloadingOnErrorAsync()
        {
            return _collapseDownloadingOnErrorButtonHelper.AllowAsync();
        }

        public Task CollapseDownloadingOnErrorAsync()
        {
            return _collapseDownloadingOnErrorButtonHelper.DisallowAsync();
        }
    }
}
