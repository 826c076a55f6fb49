using System;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingTreeSelectView.xaml
    /// </summary>
    [System.Composition.Export]
    public partial class DrawingTreeSelectView : GarsaliaWindow
    {
        private DrawingTreeSelectBaseViewModel ViewModel => (DrawingTreeSelectBaseViewModel)DataContext;

        public DrawingTreeSelectView() : base(null)
        {
            InitializeComponent();
            TreeView.KeyboardCommandProvider = new UI.WpfCore.Behaviors.RadGridViewCustomKeyboardCommandProvider(TreeView);
        }

        private async void Accept_OnClick(object sender, RoutedEventArgs e)
        {
            // Items that are not selectable are filtered out again here, since the tree's
            // SelectedItems may still hold them.
            await ViewModel.ProcessSelectedItemsAndClose(TreeView.SelectedItems.OfType<Interfaces.Data.ICubbyViewModel>().Where(cVm => cVm.ToyViewModel.IsSelectable).ToList());
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TreeView_OnSelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            // The change is cancelled only when none of the added cubbies are selectable; a mix
            // still goes through. Items that are not CubbyViewModel are ignored; a change that adds
            // nothing goes through when selecting many, and is cancelled otherwise.
            if ((!ViewModel.SelectMany || e.AddedItems.Cast<object>().Any()) && e.AddedItems.OfType<CubbyViewModel>().All(cVm => !cVm.ToyViewModel.IsSelectable))
            {
                e.Cancel = true;
            }
        }

        private async void TreeView_OnSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            //If the view model is not selecting many drawing then we can perform the selection immediately and close since there is only
            //one item selected. Otherwise, we need the select to perform on an OK click
            if (!ViewModel.SelectMany)
            {
                // In single-select mode, picking an item commits it and closes the dialog, so OK
                // is only needed for multi-select.
                await ViewModel.ProcessSelectedItemsAndClose(e.AddedItems.OfType<Interfaces.Data.ICubbyViewModel>().ToList());
            }
        }
    }
}
