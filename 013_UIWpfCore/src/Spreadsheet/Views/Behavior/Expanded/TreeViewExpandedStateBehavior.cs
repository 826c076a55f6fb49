/*
 * Keeps the RadTreeView's expanded items in step with the view model's
 * DynamicFieldExpandedStateManager. Expanding or collapsing an item saves its state for its
 * IDynamicData, and each time item containers are generated the saved states are applied to the
 * root items again. Both directions need the tree's DataContext to be a SpreadsheetViewModel and
 * do nothing otherwise.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UI.BusinessLogic.ViewModels.Spreadsheet;
using UI.Interfaces.Spreadsheet;
using Telerik.Windows.Controls;
using Telerik.Windows;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.Expanded
{
    public class TreeViewExpandedStateBehavior
        : Behavior<RadTreeView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Expanded += OnItemExpanded;
            AssociatedObject.Collapsed += OnItemCollapsed;

            // Restore expanded states on StatusChanged to Generated
            AssociatedObject.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Expanded -= OnItemExpanded;
            AssociatedObject.Collapsed -= OnItemCollapsed;
            AssociatedObject.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;

            base.OnDetaching();
        }

        /// <summary>
        /// StatusChanged fires for several generator statuses; only ContainersGenerated means
        /// containers exist to be expanded.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, System.EventArgs e)
        {
            if (AssociatedObject.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                RestoreExpandedStates();
            }
        }

        private void RestoreExpandedStates()
        {
            if (AssociatedObject.DataContext is not SpreadsheetViewModel viewModel)
                return;

            // Restore expanded states for all root items
            foreach (IDynamicData dynamicData in AssociatedObject.Items)
            {
                // Items without a generated container give null and are skipped.
                var container = AssociatedObject.ItemContainerGenerator.ContainerFromItem(dynamicData) as RadTreeViewItem;

                if (container != null)
                {
                    container.IsExpanded = viewModel.DynamicFieldExpandedStateManager.GetExpandedState(dynamicData);
                }
            }
        }

        private void OnItemExpanded(object sender, RadRoutedEventArgs e)
        {
            if (AssociatedObject.DataContext is not SpreadsheetViewModel viewModel)
                return;

            // Expanded is a routed event, so OriginalSource is the item that changed, nested items
            // included, although restoring covers only root items.
            if (e.OriginalSource is RadTreeViewItem tvi && tvi.DataContext is IDynamicData dynamicData)
            {
                viewModel.DynamicFieldExpandedStateManager.SaveExpandedState(dynamicData, true);
            }
        }

        private void OnItemCollapsed(object sender, RadRoutedEventArgs e)
        {

            if (AssociatedObject.DataContext is not SpreadsheetViewModel viewModel)
                return;

            if (e.OriginalSource is RadTreeViewItem tvi && tvi.DataContext is IDynamicData dynamicData)
            {
                // Saving false on collapse keeps the item collapsed when its container is
                // generated again.
                viewModel.DynamicFieldExpandedStateManager.SaveExpandedState(dynamicData, false);
            }
        }
    }
}
