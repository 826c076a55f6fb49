/*
 * A help window that only loads its XAML-defined content; it is exported for composition and
 * passes null to the GarsaliaWindow base constructor.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using UI.Interfaces.UI;
using UI.Scripting.ViewModels;
using UI.WpfCore.Services;
using UI.WpfCore.WindowSupport;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for ScriptHelpView.xaml
    /// </summary>
    [Export]
    public partial class ScriptHelpView : GarsaliaWindow
    {
        public ScriptHelpView() : base(null)
        {
            InitializeComponent();

        }
    }
}
