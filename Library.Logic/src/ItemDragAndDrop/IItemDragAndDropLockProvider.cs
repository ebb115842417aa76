/*
 * Contract for a flag that allows or blocks item drag and drop, with a change event.
 */
using System;
using System.Threading.Tasks;

namespace Library.Logic.ItemDragAndDrop
{
    public interface IItemDragAndDropLockProvider
    {
        bool IsItemDragAndDropAllowed { get; }

        event EventHandler ItemDragAndDropAllowedChanged;

        Task AllowAsync();

        Task DisallowAsync();
    }
}
