namespace Library.Wpf.Behaviors;

using Infrastructure;

/// <summary>
/// The one lock of window drag moves, shared by all windows: no drag move starts while it is held.
/// </summary>
public static class WindowDragMoveLocker
{
    public static ExecutionTracker WindowDragMoveLockedTracker { get; } = new ExecutionTracker();
}
