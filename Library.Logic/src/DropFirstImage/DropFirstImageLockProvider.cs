/*
 * Exposes the counting allow/disallow gate from AllowerWithCounterHelper as the drop-first-image
 * permission, so drop-first-image stays blocked until every DisallowAsync has been matched by an
 * AllowAsync.
 */
using Library.Logic.Helpers;
using System;
using System.Threading.Tasks;

namespace Library.Logic.DropFirstImage
{
    public class DropFirstImageLockProvider :
        IDropFirstImageLockProvider
    {
        private readonly AllowerWithCounterHelper _allowerHelper =
            new AllowerWithCounterHelper();

        public bool IsDropFirstImageAllowed => _allowerHelper.IsAllowed;

        public event EventHandler DropFirstImageAllowedChanged
        {
            // The event is forwarded, so handlers are stored on the helper and fire only when its
            // allowed state flips.
            add => _allowerHelper.AllowedChanged += value;
            remove => _allowerHelper.AllowedChanged -= value;
        }

        public Task AllowAsync() => _allowerHelper.AllowAsync();

        public Task DisallowAsync() => _allowerHelper.DisallowAsync();
    }
}
