/*
 * Window exported as a single shared composition part; its constructor only builds the XAML
 * layout.
 */
using System.Windows.Controls;
using System.Windows.Shell;
using UI.WpfCore.WindowSupport;
using Microsoft.Win32;
using System.Composition;

namespace UI.WpfCore.Views
{
    [Export]
    [Shared]
    public partial class ManageResourcesFileView: GarsaliaWindow
    {
        public ManageResourcesFileView():base(null)
        {
            InitializeComponent();
        }
    }
}
