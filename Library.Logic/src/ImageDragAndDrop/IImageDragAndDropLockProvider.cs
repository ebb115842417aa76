/*
 * Contract for a flag that allows or blocks image drag and drop, with a change event.
 */
using System;
using System.Threading.Tasks;

namespace Library.Logic.ImageDragAndDrop
{
    public interface IImageDragAndDropLockProvider
    {
        bool IsImageDragAndDropAllowed { get; }

        event EventHandler ImageDragAndDropAllowedChanged;

        Task AllowAsync();

        Task DisallowAsync();
    }
}
