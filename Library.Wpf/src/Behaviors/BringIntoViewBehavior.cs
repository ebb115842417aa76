/*
 * Scrolls the attached FrameworkElement into view when its IsSelected property changes to true.
 */
namespace Library.Wpf.Behaviors;

using System.Windows;
using Microsoft.Xaml.Behaviors;

public class BringIntoViewBehavior : Behavior<FrameworkElement>
{
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(
            name: nameof(IsSelected),
            propertyType: typeof(object),
            ownerType: typeof(BringIntoViewBehavior),
            typeMetadata: new UIPropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: OnIsSelectedChanged));

    public object IsSelected
    {
        get => this.GetValue(IsSelectedProperty);

        set => this.SetValue(
            IsSelectedProperty,
            value);
    }

    private static void OnIsSelectedChanged(
        DependencyObject sender,
        DependencyPropertyChangedEventArgs e)
    {
        var newValue = e.NewValue;

        // IsSelected is typed object, so only a boxed bool true acts, and false, null or any other
        // value is ignored. The callback runs only on a change, so staying true does not scroll
        // again; the value must go to false or null and back first.
        if (newValue is bool
            && (bool)newValue)
        {
            ((sender as BringIntoViewBehavior)?.AssociatedObject)?.BringIntoView();
        }
    }
}
