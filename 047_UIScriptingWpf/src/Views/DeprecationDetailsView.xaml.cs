/*
 * Code-behind for an exported deprecation details window; the constructor only loads its XAML
 * content.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore.WindowSupport;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DeprecationDetailsView.xaml
    /// </summary>
    [Export]
    public partial class DeprecationDetailsView : GarsaliaWindow
    {
        public DeprecationDetailsView() : base()
        {
            InitializeComponent();
        }
    }

}
