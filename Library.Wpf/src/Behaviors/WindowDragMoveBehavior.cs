/*
 * Lets the user move a window by dragging anywhere on it with the left button, and suspends this
 * for a short time after each change of window state. The two handlers share a static tracker:
 * OnWindowStateChanged takes a context from it and disposes it after 500 ms, and OnWindowMouseMove
 * does nothing while the tracker reports IsExecuted.
 */
namespace Library.Wpf.Behaviors;

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Infrastructure;
using Microsoft.Xaml.Behaviors;
using Infrastructure.Extensions;

public class WindowDragMoveBehavior : Behavior<Window>
{
    private static readonly TimeSpan LockDragMoveOnStateChangedTimeout = TimeSpan.FromMilliseconds(500);

    protected override void OnAttached()
    {
        this.AssociatedObject.MouseMove += OnWindowMouseMove;
        this.AssociatedObject.StateChanged += OnWindowStateChanged;
    }

    protected override void OnDetaching()
    {
        this.AssociatedObject.MouseMove -= OnWindowMouseMove;
        this.AssociatedObject.StateChanged -= OnWindowStateChanged;
    }

    private static void OnWindowStateChanged(
        object sender,
        EventArgs e)
    {
        // lock drag move behavior, because in other case after Maximize/Normalize mouse button will be stuck in Down(instead of Pressed) status
        ExecutionTracker.ExecutionSuspenderContext lockContext = WindowDragMoveLocker.WindowDragMoveLockedTracker.TrackExecution();

        // unlock drag move behavior after timeout delay
        Task.Delay(LockDragMoveOnStateChangedTimeout)
            .ContinueWith(
                _ => lockContext.Dispose())
            .FireAndForgetSafeAsync();
    }

    private static void OnWindowMouseMove(
        object sender,
        MouseEventArgs e)
    {
        if (WindowDragMoveLocker.WindowDragMoveLockedTracker.IsExecuted
            || e.LeftButton != MouseButtonState.Pressed
            || sender is not Window window)
        {
            return;
        }

        try
        {
            // Only a window in the Normal state is dragged; a maximized or minimized one ignores
            // the gesture.
            if (window.WindowState == WindowState.Normal)
            {
                // DragMove throws when the left button is not actually down, and the empty catch
                // absorbs that.
                window.DragMove();
            }
        }
        catch
        { }
    }
}
