/*
 * Builds WPF menu items from user actions. It sorts the actions by priority and then by title,
 * groups them into priority buckets of 100 with separators between groups, and nests submenu
 * actions one level deep. Each menu item uses its action as its Command, so DisposeUserItemsInMenu
 * later walks the item tree and disposes those commands. It also has helpers to give every action
 * a shared override selection and to list the toys that the ambiguity resolver reports for a
 * context-menu selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Graphics;
using UI.Settings.SettingsModels;
using System.Collections;
using GARSALIA.Data.Framework;
using System.Windows.Data;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using System.Windows;
using UI.Interfaces.Prompting;
using System.Windows.Controls;
using UI.BusinessLogic;

namespace UI.WpfCore.Controls
{
    public static class ContextMenuHelper
    {
        /// <summary>
        /// This is the bucket width: priorities 0–99 form one group, 100–199 the next, and so on.
        /// </summary>
        private const int MenuItemSeperation = 100;

        /// <summary>
        /// Populates the menu items for a given set of actions.
        /// </summary>
        /// <param name="list">The existing list of menu items</param>
        /// <param name="parent">The context menu being populated</param>
        /// <param name="paneVm">The context being asked of</param>
        /// <param name="subToy">Optional item whose holder becomes the selection context when the submenu opens</param>
        /// <returns>True if the menu holds any items</returns>
        public static bool PopulateMenuItems(IEnumerable<IUserAction> list, System.Windows.Controls.ItemsControl parent, IGraphicsPaneViewModel paneVm, IToyViewModel subToy = null)
        {
            if (parent == null)
            {
                return false;
            }
            // Existing items are cleared before the empty check, so an empty action list leaves
            // the menu empty and returns false.
            parent.Items.Clear();
            List<IUserAction> userActions = list.ToList();

            if (!userActions.Any())
            {
                return false;
            }
            // The order is ascending priority, with ties broken by an ordinal comparison of
            // MenuTitle.
            userActions.Sort(CompareUserActionsByPriority);

            // This holds the lowest priority of the next bucket; an action whose priority reaches
            // it starts a new group.
            int startingBucket = MenuItemSeperation;
            foreach (var act in userActions)
            {
                // If the action is in a new priority bucket (1-99, 100-199, etc), adjust the  "starting bucket" 
                // priority and add a separator

                // Also, don't create a separator if there isn't anything to separate us from
                if (act.Priority / startingBucket >= 1 && startingBucket != int.MaxValue && parent.Items.Count > 0)
                {
                    parent.Items.Add(new System.Windows.Controls.Separator());
                    // If we hit the max for an int, we need to stop, otherwise we will create an infinite separator loop
                    if (act.Priority == int.MaxValue)
                    {
                        // For int.MaxValue (2147483647), the formula below would give 2147483600 +
                        // 100 and overflow. Pinning the bucket at MaxValue instead makes the
                        // condition above false for every later action.
                        startingBucket = int.MaxValue;
                    }
                    else
                    {
                        startingBucket = act.Priority - (act.Priority % MenuItemSeperation) + MenuItemSeperation;
                    }
                }

                System.Windows.Controls.MenuItem item = CreateMenuItemFromIUserAction(act);
                // Sub-actions become one level of child items in their given order, with no
                // separators and no tooltips.
                if (act is IUserActionWithSubMenuItems actionWithSubMenu)
                {
                    foreach (var subitem in actionWithSubMenu.SubMenuItems)
                    {
                        item.Items.Add(CreateMenuItemFromIUserAction(subitem));
                    }
                }

                string tooltip = act.Tooltip;
                // Only the empty string is skipped; a null tooltip is assigned as null, which
                // shows no tooltip.
                if (tooltip != string.Empty)
                {
                    item.ToolTip = tooltip;
                }

                parent.Items.Add(item);
            }
            // Passing subToy requires parent to be a MenuItem, because the cast throws for other
            // ItemsControls such as a ContextMenu. Each call adds another handler, so repopulating
            // the same parent stacks handlers.
            if (subToy != null)
            {
                ((MenuItem)parent).SubmenuOpened += (async (sender, args) =>
                {
                    // When the submenu opens, the selection context becomes the view model of the
                    // first holder of subToy's toy.
                    subToy.Facade.SelectionManager.Context = subToy.Facade.ViewModelManager.ViewModelForCubby(subToy.GetToy().GetFirstHolderOfMe());
                });
            }
            return parent.Items.Count > 0;
        }

        /// <summary>
        /// Separators and other non-MenuItem entries are skipped by OfType; nested items are
        /// handled by the recursion below.
        /// </summary>
        public static void DisposeUserItemsInMenu(System.Windows.Controls.ContextMenu menu)
        {
            foreach (MenuItem item in menu.Items.OfType<MenuItem>())
            {
                DisposeUserActionsForMenuItem(item);
            }
        }

        private static void DisposeUserActionsForMenuItem(MenuItem item)
        {
            (item.Command as IDisposable)?.Dispose();
            foreach (MenuItem inner in item.Items.OfType<MenuItem>())
            {
                DisposeUserActionsForMenuItem(inner);
            }
        }

        private static System.Windows.Controls.MenuItem CreateMenuItemFromIUserAction(IUserAction action)
        {
            // The icon template is looked up in application resources; a missing key gives a null
            // template and an empty icon.
            System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem
            {
                Header = action.MenuTitle,
                Icon = new System.Windows.Controls.ContentControl { Template = Application.Current.TryFindResource(action.IconResource) as ControlTemplate },
                InputGestureText = action.InputGestureText,
                Command = action,
            };

            // For a checkable action, IsChecked is bound one-way from the action's own IsChecked,
            // so the item shows the action's state.
            if (action is CheckableUserAction checkable)
            {
                menuItem.IsCheckable = true;
                var binding = new Binding()
                {
                    Source = action,
                    Path = new PropertyPath(nameof(checkable.IsChecked)),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                BindingOperations.SetBinding(menuItem, System.Windows.Controls.MenuItem.IsCheckedProperty, binding);
            }

            return menuItem;
        }

        /// <summary>
        /// Every action receives the same list instance, so later changes to that list are seen by
        /// all of them.
        /// </summary>
        public static void SetContextOnUserActions(IEnumerable<IUserAction> actions, List<ICubbyViewModel> context)
        {
            foreach (IUserAction action in actions)
            {
                action.OverrideSelection = context;
            }
        }

        private static int CompareUserActionsByPriority(IUserAction x, IUserAction y)
        {
            int priorityComparison = x.Priority.CompareTo(y.Priority);
            if (priorityComparison == 0)
            {
                // The ordinal comparison is case-sensitive and sorts uppercase before lowercase.
                return String.Compare(x.MenuTitle, y.MenuTitle, StringComparison.Ordinal);
            }
            else
            {
                return priorityComparison;
            }
        }

        public static List<IToyViewModel> GetAmbiguousToys(IFacade facade, IToyViewModel toyVmToDisambiguate)
        {
            List<IToyViewModel> ambiguousToys = new List<IToyViewModel>();
            List<(IToyViewModel, AdvancedPromptingTarget)> options = new List<(IToyViewModel, AdvancedPromptingTarget)>();
            AmbiguityResolver.GetOptionsForSelection(facade, toyVmToDisambiguate, ref options, SelectionSource.ContextMenu, AmbiguityResolutionBehavior.RelaxedTransforms | AmbiguityResolutionBehavior.RelaxedHolder, t => t != null);
            // A single option is not ambiguous, so the list stays empty unless the resolver
            // returns two or more.
            if (options.Count > 1)
            {
                ambiguousToys = options.Select(t => t.Item1).ToList();
            }

            return ambiguousToys;
        }
    }
}
