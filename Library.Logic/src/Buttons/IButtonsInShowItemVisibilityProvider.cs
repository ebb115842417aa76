/*
 * Contract for the visibility of the download and clear-cache buttons on the single-item view; it
 * has no change events.
 */
using System.Threading.Tasks;

namespace Library.Logic.Buttons
{
    public interface IButtonsInShowItemVisibilityProvider
    {
        bool IsDownloadVisible { get; }

        bool IsClearCacheVisible { get; }

        Task VisibleDownloadAsync();

        Task CollapseDownloadAsync();

        Task VisibleClearCacheAsync();

        Task CollapseClearCacheAsync();
    }
}
