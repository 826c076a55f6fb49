/*
 * Code-behind for an exported deprecation summary window; the constructor only loads its XAML
 * content.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DeprecationSummaryView.xaml
    /// </summary>
    [Export]
    public partial class DeprecationSummaryView : GarsaliaWindow
    {
        public DeprecationSummaryView() : base()
        {
            InitializeComponent();
        }
    }
}
