/*
 * Mirrors a TreeView's selection into a bindable SelectedItem property. When attached, it listens
 * to the tree's SelectedItemChanged event and copies each new item into the property, so a binding
 * can read a selection that the tree exposes only as read-only. The flow goes one way only: the
 * property has no change callback, so writing it from a binding never changes which node the tree
 * selects.
 */
namespace Library.Wpf.Behaviors;

using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

public class BindableSelectedItemBehavior : Behavior<TreeView>
{
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register(
            name: nameof(SelectedItem),
            propertyType: typeof(object),
            ownerType: typeof(BindableSelectedItemBehavior),
            typeMetadata: new UIPropertyMetadata(
                defaultValue: null));

    public object SelectedItem
    {
        get => this.GetValue(SelectedItemProperty);

        set => this.SetValue(
            SelectedItemProperty,
            value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        // add the listener
        this.AssociatedObject.SelectedItemChanged += this.OnTreeViewSelectedItemChanged;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        // remove the listener
        if (this.AssociatedObject != null)
        {
            this.AssociatedObject.SelectedItemChanged -= this.OnTreeViewSelectedItemChanged;
        }
    }

    private void OnTreeViewSelectedItemChanged(
        object sender,
        RoutedPropertyChangedEventArgs<object> e) => this.SelectedItem = e.NewValue;
}
