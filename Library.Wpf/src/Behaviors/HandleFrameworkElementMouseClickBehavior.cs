/*
 * Marks every MouseDown and MouseUp on the attached element as handled, so these bubbling events
 * stop there. Ancestors such as the window do not see them, except handlers registered to receive
 * handled events too.
 */
namespace Library.Wpf.Behaviors;

using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

public class HandleFrameworkElementMouseClickBehavior : Behavior<FrameworkElement>
{
    protected override void OnAttached()
    {
        this.AssociatedObject.MouseUp += OnWindowMouseClick;
        this.AssociatedObject.MouseDown += OnWindowMouseClick;
    }

    protected override void OnDetaching()
    {
        this.AssociatedObject.MouseUp -= OnWindowMouseClick;
        this.AssociatedObject.MouseDown -= OnWindowMouseClick;
    }

    private static void OnWindowMouseClick(
        object sender,
        MouseEventArgs e)
    {
        e.Handled = true;
    }
}
