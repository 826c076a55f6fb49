/*
 * When the attached menu item loads, refreshes the can-execute state of its asynchronous command,
 * but only if the item sits inside another menu item whose submenu is open.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using UI.Interfaces.Commands.Base;

namespace UI.WpfCore.Behaviors;

public class SubMenuVisibilityBehavior : Behavior<MenuItem>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Loaded += AssociatedObjectOnLoaded;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
    }

    private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs e)
    {
        if (AssociatedObject.Command is IAsyncCommand command)
        {
            // A top-level item's parent is not a MenuItem, so the cast yields null and the item is
            // skipped.
            var isSubMenu = (AssociatedObject.Parent as MenuItem);

            if (isSubMenu != null && isSubMenu.IsSubmenuOpen)
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }
}
