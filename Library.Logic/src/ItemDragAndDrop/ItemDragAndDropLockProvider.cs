/*
 * Exposes the counting allow/disallow gate as the item drag-and-drop permission, so dragging items
 * stays blocked until every DisallowAsync has been balanced by an AllowAsync.
 */
using Library.Logic.Helpers;
using System;
using System.Threading.Tasks;

namespace Library.Logic.ItemDragAndDrop
{
    public class ItemDragAndDropLockProvider :
        IItemDragAndDropLockProvider
    {
        private readonly AllowerWithCounterHelper _allowerHelper =
            new AllowerWithCounterHelper();

        public bool IsItemDragAndDropAllowed => _allowerHelper.IsAllowed;

        public event EventHandler ItemDragAndDropAllowedChanged
        {
            // Subscribers are attached to the helper's event, which fires only on an allowed-state
            // transition.
            add => _allowerHelper.AllowedChanged += value;
            remove => _allowerHelper.AllowedChanged -= value;
        }

        public Task AllowAsync() => _allowerHelper.AllowAsync();

        public Task DisallowAsync() => _allowerHelper.DisallowAsync();
    }
}
