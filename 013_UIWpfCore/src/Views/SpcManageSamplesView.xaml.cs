using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using UI.BusinessLogic.Commands;
using UI.WpfCore.Controls;
using UI.WpfCore.ViewModels;
using UI.WpfCore.WindowSupport;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors.Core;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using System.Composition;
using System.Windows.Media.Animation;
using UI.BusinessLogic;
using UI.Interfaces.Data;
using UI.Interfaces;
using UI.Interfaces.Prompting;
using Telerik.Windows.Controls.GridView;
using UI.WpfCore.Behaviors;
using Telerik.Windows.Controls;

namespace UI.WpfCore.Views
{
    [Export]
    public partial class SPCManageSamplesView : GarsaliaWindow
    {
        private SPCManageSamplesViewModel ViewModel => (SPCManageSamplesViewModel)DataContext;

        public SPCManageSamplesView():base(null)
        {
            InitializeComponent();

            // Replaces the grid's default keyboard handling with a custom command provider.
            SampleItems.KeyboardCommandProvider = new RadGridViewCustomKeyboardCommandProvider(SampleItems);
        }

        private void OnCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // Rows without a toy are not name-checked and pass as they are.
            if ((e.Row?.DataContext as CubbyViewModel)?.GetToy() == null)
            {
                return;
            }

            var textblock = e.Cell.GetChildOfType<NValidationTextBox>();
            if (textblock == null)
            {
                return;
            }

            // A null message means the name is valid. Otherwise the text is shown as the cell's
            // error.
            var errorMessage = ViewModel.Facade.SPCManager.IsValidSampleName(textblock.Text);
            e.IsValid = errorMessage == null;
            e.ErrorMessage = errorMessage;
        }

        private async void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var cubbyVm = e.Cell.DataContext as CubbyViewModel;
            if (cubbyVm == null)
            {
                return;
            }
            if (e.EditAction == Telerik.Windows.Controls.GridView.GridViewEditAction.Commit)
            {
                // This means a cell text value was just committed. Go trigger a rename command if a text value changed
                var textblock = e.Cell.GetChildOfType<NValidationTextBox>();
                if (textblock != null)
                {
                    // Reads the name from the editor control, because the row's view model still
                    // holds the old name at this point.
                    var newName = textblock.Text; //Not sure why, but the textblock parent.datacontext is the original viewModel even when a new name has been committed
                    // The rename runs on every commit, even when the text did not change. The
                    // processor is refreshed only after the awaited rename has finished.
                    await new RenameToyCommand(cubbyVm.Facade, cubbyVm.GetToy(), newName, true, false, true).Run();
                    cubbyVm.Facade.SPCManager.ProcessorRefresh();
                }

                e.Cell.IsInEditMode = false;
            }
            else
            {
                // User hit escape. Reverse the effects of their changes
                if (cubbyVm.ToyViewModel.Name.DisplayValueIsInvalid)
                {
                    // Clears the invalid flag and re-raises BindableText, so the cell shows the
                    // stored name again instead of the rejected edit.
                    cubbyVm.ToyViewModel.Name.DisplayValueIsInvalid = false;
                    cubbyVm.ToyViewModel.Name.RaisePropertyChanged(nameof(cubbyVm.ToyViewModel.Name.BindableText));
                }
                e.Cell.IsInEditMode = false;
                // Ends the edit after the rollback, so the row leaves edit mode.
                SampleItems.CommitEdit();
            }
            cubbyVm.ToyViewModel.Name.ProcessorRefresh();
        }

        private void OnCurrentCellChanged(object sender, GridViewCurrentCellInfoChangedEventArgs e)
        {
            AcceptOrCancelEdit();
        }

        public void AcceptOrCancelEdit()
        {
            // Does nothing when no row is being edited, so moving between cells in browse mode has
            // no effect.
            if (SampleItems.RowInEditMode == null)
            {
                return;
            }

            var cell = SampleItems.CurrentCell;
            // Valid edits are committed and invalid ones are cancelled, so an invalid name never
            // stays behind when the user leaves the cell.
            if (cell.IsValid)
            {
                SampleItems.CommitEdit();
            }
            else
            {
                SampleItems.CancelEdit();
            }
            
            cell.IsInEditMode = false;
        }

        public ICubbyViewModel NameContext
        {
            set
            {
                // Find the sample to rename and put it into edit
                var sampleVm = SampleItems.Items.OfType<ICubbyViewModel>().FirstOrDefault(c => c.Equals((CubbyViewModel)value));
                if (sampleVm == null)
                {
                    return;
                }
                // Only works for rows that have a container. A row that is virtualised out of view
                // returns null, and the null check then skips it.
                var cell = (GridViewCell)((GridViewRow)SampleItems.ItemContainerGenerator.ContainerFromItem(sampleVm))?.Cells.First();
                if (cell == null)
                {
                    return;
                }
                cell.IsInEditMode = true;
            }
        }

        /// <summary>
        /// Hands the grid's added and removed rows to the view model, which enables Edit and Delete
        /// by the selection count.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            ViewModel.SelectionChanged(e.AddedItems.OfType<ICubbyViewModel>().ToList(), e.RemovedItems.OfType<ICubbyViewModel>().ToList(),
                SelectionSource.ListView, Keyboard.Modifiers == ModifierKeys.Control);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the current sample and marks the key handled, so the grid does not
            // process it as well.
            if (e.Key == Key.Delete)
            {
                ViewModel.DeleteSampleCommand.Execute(null);
                e.Handled = true;
            }
        }
    }
}
