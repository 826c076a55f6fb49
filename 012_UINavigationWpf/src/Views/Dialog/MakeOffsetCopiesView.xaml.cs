/*
 * Exportable window whose code-behind only builds its markup-defined content.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class MakeOffsetCopiesView : GarsaliaWindow
    {
        public MakeOffsetCopiesView()
            : base(null)
        {
            InitializeComponent();
        }
    }
}
