/*
 * Contract that tracks whether four list-page buttons are visible. Each flag has its own change
 * event and a pair of async methods that show or collapse the button.
 */
using System;
using System.Threading.Tasks;

namespace Library.Logic.Buttons
{
    public interface IButtonsInListPageVisibilityProvider
    {
        /// <summary>
        /// Each Is…Visible flag is driven by its matching Visible…Async and Collapse…Async methods.
        /// </summary>
        bool IsModelLoadedVisible { get; }

        bool IsDownloadVisible { get; }

        bool IsClearCacheVisible { get; }

        bool IsDownloadingOnErrorVisible { get; }

        /// <summary>
        /// One event per flag, so listeners can follow only the button they care about.
        /// </summary>
        event EventHandler ModelLoadedVisibleChanged;

        event EventHandler DownloadVisibleChanged;

        event EventHandler ClearCacheVisibleChanged;

        event EventHandler DownloadingOnErrorVisibleChanged;

        Task VisibleModelLoadedAsync();

        Task CollapseModelLoadedAsync();

        Task VisibleDownloadAsync();

        Task CollapseDownloadAsync();

        Task VisibleClearCacheAsync();

        Task CollapseClearCacheAsync();

        Task VisibleDownloadingOnErrorAsync();

        Task CollapseDownloadingOnErrorAsync();
    }
}
