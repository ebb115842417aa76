/*
 * Exposes the shared counting allow/disallow gate as the image drag-and-drop permission, so
 * drag-and-drop is allowed again only after every DisallowAsync has been matched by an AllowAsync.
 */
using Library.Logic.Helpers;
using System;
using System.Threading.Tasks;

namespace Library.Logic.ImageDragAndDrop
{
    public class ImageDragAndDropLockProvider :
        IImageDragAndDropLockProvider
    {
        private readonly AllowerWithCounterHelper _allowerHelper =
            new AllowerWithCounterHelper();

        public bool IsImageDragAndDropAllowed => _allowerHelper.IsAllowed;

        public event EventHandler ImageDragAndDropAllowedChanged
        {
            // Handlers attach straight to the helper's event and fire only when the allowed state
            // changes.
            add => _allowerHelper.AllowedChanged += value;
            remove => _allowerHelper.AllowedChanged -= value;
        }

        public Task AllowAsync() => _allowerHelper.AllowAsync();

        public Task DisallowAsync() => _allowerHelper.DisallowAsync();
    }
}
