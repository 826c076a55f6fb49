/*
 * A button click casts DataContext to ManageResourcesFileViewModel and calls FindFiles, so the
 * control must sit under that view model or the cast throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using UI.WpfCore.WindowSupport;
using Microsoft.Win32;
using UI.WpfCore.ViewModels;
using System.Composition;

namespace UI.WpfCore.Views
{
    public partial class OrphanedResourceStrings: UserControl
    {
        public OrphanedResourceStrings()
        {
            InitializeComponent();
        }


        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            ((ManageResourcesFileViewModel) DataContext).FindFiles();
        }
    }
}
