/*
 * Exportable window whose code-behind only builds its markup content; what it shows comes from
 * markup, data context or base window.
 */
using System.Composition;

using GARSALIA.Logging;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for FileInfoView.xaml
    /// </summary>
    [Export]
    public partial class FileInfoView : GarsaliaWindow
    {
        public FileInfoView()
            : base(null)
        {
            InitializeComponent();
        }
    }
}
