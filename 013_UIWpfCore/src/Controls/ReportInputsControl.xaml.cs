/*
 * Code-behind for a Telerik RadGridView that lists report inputs (cubbies) and expects a
 * ReportInputsBindableBase as its DataContext. The Delete key removes the selected cubbies through
 * a remove command from the view model. Cell edits rename the toy behind a row: they are
 * validated, then committed or rolled back. Right-clicking builds a context menu from the user
 * actions for the clicked or selected rows. The selection manager's Context is set while that menu
 * is open and cleared again when it closes. NameContext lets outside code start a rename by
 * putting a row's first cell into edit mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.Interfaces.Commands.Base;
using Telerik.Windows.Controls;
using UI.WpfCore.Behaviors;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using Telerik.Windows.Controls.GridView;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using Key = System.Windows.Input.Key;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Interaction logic for ReportInputsControl.xaml
    /// </summary>
    public partial class ReportInputsControl : UserControl, IEditableName
    {
        public ReportInputsControl()
        {
            InitializeComponent();
            
            ReportItems.KeyboardCommandProvider = new RadGridViewCustomKeyboardCommandProvider(ReportItems);
            // On load, if there are inputs and nothing is selected, the first input is selected.
            // Otherwise the existing selection is passed back through UpdateSelection, and this
            // includes the case of an empty input list. Nothing happens when the DataContext is
            // not a ReportInputsBindableBase or has no Inputs.
            Loaded += (s, e) =>
            {
                var viewModel = DataContext as ReportInputsBindableBase;
                var cubbies = viewModel?.Inputs?.ToList();
                if (cubbies == null) return;

                if (cubbies.Any() && viewModel.SelectedItems.Count == 0)
                    viewModel.SelectedItems.Add(cubbies.First());
                else
                    viewModel.UpdateSelection(viewModel.SelectedItems.ToList());
            };
        }

        private void ReportItems_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // ToList copies the selection, so clearing the grid selection below does not empty
                // the list the command was built from.
                var selectedItems = ((ObservableCollection<object>)ReportItems.SelectedItems).Cast<CubbyViewModel>().ToList();
                if (!selectedItems.Any()) return;

                var command = ViewModel.GetRemoveCubbiesCommand(selectedItems.Select(cvm => cvm.Cubby));
                ((ObservableCollection<object>)ReportItems.SelectedItems).Clear();
                command.Run();

                // Marking the key as handled stops the grid from also processing Delete.
                e.Handled = true;
            }
        }

        private ReportInputsBindableBase ViewModel => DataContext as ReportInputsBindableBase;


        /// <summary>
        /// RenameToyUserAction.ValidChange returns null for acceptable text and an error message
        /// otherwise. That result becomes the cell's validity and the message shown. Rows without a
        /// toy, and cells with no NValidationTextBox, are left unvalidated.
        /// </summary>
        private void ReportItems_OnCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            var cubbyVm = (e.Row?.DataContext as CubbyViewModel);
            var toy = cubbyVm?.GetToy();
            if (toy == null)
                return;
            var textBox = e.Cell.GetChildOfType<NValidationTextBox>();
            if (textBox != null)
            {
                string validMessage = RenameToyUserAction.ValidChange(textBox.Text, toy);
                e.IsValid = validMessage == null;
                e.ErrorMessage = validMessage;
            }
        }

        /// <summary>
        /// On commit, the typed text is sent to RenameToyCommand, and the command is awaited so the
        /// name refresh at the end sees the finished rename. On cancel, any invalid flag left from
        /// a rejected edit is cleared and BindableText is re-raised so the stale error disappears.
        /// Both paths end by refreshing the name view model.
        /// </summary>
        private async void ReportItems_OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (!(e.Cell.DataContext is CubbyViewModel cubbyVm)) return;
            if (e.EditAction == GridViewEditAction.Commit)
            {
                var textBox = e.Cell.GetChildOfType<NValidationTextBox>();
                if (textBox != null)
                {
                    string newName = textBox.Text;
                    var toy = cubbyVm.GetToy();
                    var command = new RenameToyCommand(cubbyVm.Facade, toy, newName, true, false, true);
                    await command.Run();
                }

                e.Cell.IsInEditMode = false;
            }
            else
            {
                // Need to clear old error now.
                if (cubbyVm.ToyViewModel.Name.DisplayValueIsInvalid)
                {
                    cubbyVm.ToyViewModel.Name.DisplayValueIsInvalid = false;
                    cubbyVm.ToyViewModel.Name.RaisePropertyChanged("BindableText");
                }
                e.Cell.IsInEditMode = false;
                ReportItems.CommitEdit();
            }

            var controller = (IRefreshable)cubbyVm.ToyViewModel.Name;
            controller.ProcessorRefresh();
        }

        /// <summary>
        /// Moving to another cell ends any pending edit, so an edit never stays open behind the
        /// current cell.
        /// </summary>
        private void ReportItems_OnCurrentCellChanged(object sender, GridViewCurrentCellInfoChangedEventArgs e)
        {
            AcceptOrCancelEdit();
        }

        /// <summary>
        /// Valid edits are committed and invalid ones cancelled. The method does nothing while no
        /// row is in edit mode.
        /// </summary>
        public void AcceptOrCancelEdit()
        {
            if (ReportItems.RowInEditMode == null) return;
            var cell = ReportItems.CurrentCell;
            if (cell.IsValid)
                ReportItems.CommitEdit();
            else
                ReportItems.CancelEdit();

            cell.IsInEditMode = false;
        }

        /// <summary>
        /// Finds the grid item equal to the given view model and switches the first cell of its row
        /// into edit mode. Values not found in the grid are ignored.
        /// </summary>
        public ICubbyViewModel NameContext
        {
            set
            {
                var newItem = ReportItems.Items.OfType<ICubbyViewModel>().FirstOrDefault(c => c.Equals((CubbyViewModel)value));
                if (newItem == null)
                    return;

                var cell = ((GridViewRow)this.ReportItems.ItemContainerGenerator.ContainerFromItem(newItem)).Cells.First();
                if (cell == null)
                    return;
                cell.IsInEditMode = true;
            }
        }

        /// <summary>
        /// Any open edit is cancelled first. The menu is suppressed when the click was not on a
        /// cubby row. If the clicked row is part of the selection, the actions apply to the whole
        /// selection; otherwise they apply to the clicked row only. For example, with A and B
        /// selected, right-clicking C builds actions for C alone.
        /// </summary>
        private void ReportItems_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ReportItems.CancelEdit();
            if (!(((FrameworkElement)e.OriginalSource).DataContext is ICubbyViewModel context))
            {
                e.Handled = true;
                return;
            }
            var selectedItems = ((ObservableCollection<object>)ReportItems.SelectedItems).Cast<ICubbyViewModel>().ToList();
            var previousContext = selectedItems.Contains(context) ? selectedItems : new List<ICubbyViewModel> { context };

            ReportItems.ContextMenu.PlacementTarget = sender as UIElement;
            var viewModel = (ReportInputsBindableBase)DataContext;
            var userActions = UserAction.GetDistinctUserActionsFor(previousContext, false).ToList();

            // Rename is offered based on the grid's selection count, not the size of
            // previousContext. Its OverrideSelection always points at previousContext.
            if (selectedItems.Count == 1)
            {
                userActions.Add(new RenameToyUserAction(this)
                    { Facade = viewModel.Facade, OverrideSelection = previousContext });
            }
            
            // Push-to-properties-panel actions are removed from this menu even when
            // GetDistinctUserActionsFor returns them.
            userActions.RemoveAll(userAction=>userAction is PushToPropertiesPanelUserAction);

            // The selection context is set only when PopulateMenuItems returns true.
            if (ContextMenuHelper.PopulateMenuItems(userActions, ReportItems.ContextMenu,null, null))
            {         
                ViewModel.Facade.SelectionManager.Context = context;
            }

        }
        /// <summary>
        /// Undoes the context set when the menu opened and disposes the menu items the helper
        /// created.
        /// </summary>
        private void ContextMenu_OnClosed(object sender, RoutedEventArgs e)
        {
            ((ReportInputsBindableBase)DataContext).Facade.SelectionManager.Context = null;
            ContextMenuHelper.DisposeUserItemsInMenu(ReportItems.ContextMenu);
        }
    }
}
