/*
 * Exportable window whose code-behind only builds its markup-defined content; any behaviour lives
 * in markup or the base window.
 */
using System.Composition;

using GARSALIA.Logging;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for SelectGdtCheckDialogView.xaml
    /// </summary>
    [Export]
    public partial class SelectGdtCheckDialogView : GarsaliaWindow
    {
        public SelectGdtCheckDialogView()
            : base(null)
        {
            InitializeComponent();
        }
    }
}
