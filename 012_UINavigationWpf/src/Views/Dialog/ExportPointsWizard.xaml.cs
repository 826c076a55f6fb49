/*
 * Exportable window whose code-behind only builds its markup-defined content; any behaviour comes
 * from the markup, its data context or the base window.
 */
using System.Composition;

using System.Windows;
using System.Windows.Controls;
using GARSALIA.Logging;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for ExportPointsView.xaml
    /// </summary>
    [Export]
    public partial class ExportPointsView : GarsaliaWindow
    {
        public ExportPointsView() : base(null)
        {
            InitializeComponent();
        }
    }
}
