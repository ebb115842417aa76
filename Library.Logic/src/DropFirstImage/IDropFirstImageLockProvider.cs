/*
 * Contract for a flag that allows or blocks dropping the first image, with a change event.
 */
using System;
using System.Threading.Tasks;

namespace Library.Logic.DropFirstImage
{
    public interface IDropFirstImageLockProvider
    {
        bool IsDropFirstImageAllowed { get; }

        event EventHandler DropFirstImageAllowedChanged;

        Task AllowAsync();

        Task DisallowAsync();
    }
}
