namespace Library.Wpf.Behaviors;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

/// <summary>
/// Brings the tree item matching FocusedItem into view, searching nested generators since each
/// TreeViewItem has its own.
/// </summary>
public class BindableFocusedItemBehavior : Behavior<TreeView>
{
    public static readonly DependencyProperty FocusedItemProperty =
        DependencyProperty.Register(
            name: nameof(FocusedItem),
            propertyType: typeof(object),
            ownerType: typeof(BindableFocusedItemBehavior),
            typeMetadata: new UIPropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: OnFocusedItemChanged));

    public object FocusedItem
    {
        get => this.GetValue(FocusedItemProperty);

        set => this.SetValue(
            FocusedItemProperty,
            value);
    }

    private static void OnFocusedItemChanged(
        DependencyObject sender,
        DependencyPropertyChangedEventArgs e)
    {
        // Clearing the focus scrolls nothing.
        if (e.NewValue == null)
        {
            return;
        }

        if (sender is not BindableFocusedItemBehavior bindableFocusedItemBehavior ||
            bindableFocusedItemBehavior.AssociatedObject?.ItemContainerGenerator == null)
        {
            return;
        }

        TreeViewItem focusedTreeViewItem = ContainerFromItem(
            bindableFocusedItemBehavior.AssociatedObject.ItemContainerGenerator,
            e.NewValue);

        focusedTreeViewItem?.BringIntoView();
    }

    private static TreeViewItem ContainerFromItem(
        ItemContainerGenerator containerGenerator,
        object item)
    {
        // to find the lowest possible container, call recursively ContainerFromItem
        //-----------------------------------------------------------------------------
        // ItemContainerGenerator is different from that of the main control and
        // every sub item (TreeViewItem has it's own ItemGenerator)
        //
        //There are special ContainerFromItem and ItemFromContainer functions in ItemGenerator
        //to take the generator hierarchy into account.

        // try default container (bubbling up)
        if (containerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
        {
            return treeViewItem;
        }

        // Only containers already generated can be searched; collapsed or virtualized branches
        // produce none, and then null is returned.
        var itemContainers = containerGenerator.Items
            .Select(containerGenerator.ContainerFromItem)
            .OfType<TreeViewItem>();

        // try to find the item as a child of the current item (tunneling down)
        foreach (var itemContainer in itemContainers)
        {
            // Depth-first: this node's direct children are checked before recursing into their
            // descendants.
            if (itemContainer.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem innerTreeViewItem)
            {
                return innerTreeViewItem;
            }

            // recursively call this function in order to get the next level container (+1)
            treeViewItem = ContainerFromItem(
                itemContainer.ItemContainerGenerator,
                item);

            if (treeViewItem != null)
            {
                return treeViewItem;
            }
        }

        return null;
    }
}
