/*
 * Code-behind for the drawing layers tree. When its data context becomes a DrawingLayersViewModel,
 * it installs drag-and-drop on LayoutItems, tied to the drawing view model. A left press outside
 * any toy clears the selection unless Control is held. When the context menu opens, it is filled
 * with user actions for the selected items and their holder cubbies, and those items are disposed
 * when the menu closes.
 */
using System.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using UI.Interfaces.Reports;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.UserActions;
using UI.Reporting.Wpf.ViewModels;
using UI.WpfCore.Controls;
using ContextMenuEventArgs = System.Windows.Controls.ContextMenuEventArgs;

namespace UI.Navigation.Wpf.Views.Tree
{
    /// <summary>
    /// Interaction logic for DrawingLayersView.xaml
    /// </summary>
    public partial class DrawingLayersView : System.Windows.Controls.UserControl
    {
        [ImportingConstructor] // Required
        public DrawingLayersView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A data context of any other type makes vm null, and nothing is installed.
            if (vm == null) return;
            // The same provider instance goes to both the control and the behavior.
            var dropIndicatorProvider = new LayersViewDropIndicatorProvider();
            LayoutItems.DropVisualProvider = dropIndicatorProvider;
            LayoutItems.DragDropBehavior = new LayersViewDragDropBehavior(vm.DrawingWindowViewModel.DrawingViewModel, dropIndicatorProvider);
        }

        /// <summary>
        /// Re-evaluated on every access, so it follows later data context changes.
        /// </summary>
        private DrawingLayersViewModel vm => DataContext as DrawingLayersViewModel;

       

        private void LayoutItems_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var origSource = e.OriginalSource as FrameworkElement;

            // Presses on a toy item are left alone so that selecting and dragging it still work.
            if (origSource?.DataContext is IToyViewModel) return;

            //since the _OnMouseLeftButtonDown is being used for drag and drop and we don't want it to deselect
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                return;

            // Reached only for presses outside a toy with Control not held.
            vm.SelectionManager.ClearSelection();
        }


        private void LayoutItems_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            //Did you just right-click on a layout item?
            if (e.OriginalSource is System.Windows.Controls.Grid)
                e.Handled = true;

            //Everything that follows is in the standard context menu handling for an object
            var fac = vm.Facade;
            // The selection comes from the drawing window's selection manager, not this view
            // model's own SelectionManager.
            var sel = vm.DrawingWindowViewModel.SelectionManager.SelectedItems;
            // Each selected toy is mapped to the view model of its first holder cubby. User
            // actions are computed over those cubbies.
            var cubbySelection = sel.Select(tvm => tvm.GetToy()).Select(t => fac.ViewModelManager.ViewModelForCubby(t.GetFirstHolderOfMe())).ToList();
            var userActions = UserAction.GetDistinctUserActionsFor(cubbySelection, false).ToList();

            // All returns true for an empty selection, so the edit action is also added when
            // nothing is selected.
            if (sel.All(di => di.CanEdit))
                userActions.Add(new EditDrawingItemAction(fac, vm.DrawingWindowViewModel){OverrideSelection = cubbySelection});

            // gp is passed on only when every selected callout shares one graphics pane. For
            // example, callouts on panes P and P give P, while P and Q give null. Items that are
            // not callouts are ignored, and with no callouts gp stays null.
            IGraphicsPaneViewModel gp = null;
            var sameGP = false;
            foreach (var dib in sel)
                if (dib is DrawingCalloutToyViewModel dc)
                    if (gp == null)
                    {
                        gp = dc.GraphicalViewToyViewModel.GraphicsPaneViewModel;
                        sameGP = true;
                    }
                    else if (gp != dc.GraphicalViewToyViewModel.GraphicsPaneViewModel)
                        sameGP = false;

            // Without a shared pane, null is passed as the graphics pane.
            ContextMenuHelper.PopulateMenuItems(userActions, LayoutItems.ContextMenu, sameGP ? gp : null, null);
            //the rest is done by the layout's context menu provider
        }

        private void LayoutItems_OnContextMenuClosing(object sender, ContextMenuEventArgs e)
        {

            // Frees the user action items that were added when the menu opened.
            ContextMenuHelper.DisposeUserItemsInMenu(LayoutItems.ContextMenu);
        }
    }
    
}
