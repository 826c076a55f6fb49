/*
 * Exportable window whose code-behind only builds its markup content; what it shows comes from
 * markup, data context or base window.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for ProjectInfoView.xaml
    /// </summary>
    [Export]
    public partial class ProjectInfoView : GarsaliaWindow
    {
        public ProjectInfoView()
            : base(null)
        {
            InitializeComponent();
        }
    }
}
