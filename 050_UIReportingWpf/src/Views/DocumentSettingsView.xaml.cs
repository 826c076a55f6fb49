/*
 * Document settings window. The constructor only passes null to the GarsaliaWindow base and loads
 * the XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Reporting.Wpf.Views
{
    [Export]
    public partial class DocumentSettingsView : GarsaliaWindow
    {
        public DocumentSettingsView()
            : base(null)
        {
            InitializeComponent();
        }
    }
}
