namespace Library.Wpf.Behaviors;

using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

/// <summary>
/// Marks every MouseMove of the element handled, so a press and move on it does not start a window drag.
/// </summary>
public class HandleContentElementMouseMoveBehavior : Behavior<ContentElement>
{
    protected override void OnAttached()
    {
        this.AssociatedObject.MouseMove += OnMouseMove;
    }

    protected override void OnDetaching()
    {
        this.AssociatedObject.MouseMove -= OnMouseMove;
    }

    private static void OnMouseMove(object sender, MouseEventArgs e)
    {
        e.Handled = true;
    }
}
