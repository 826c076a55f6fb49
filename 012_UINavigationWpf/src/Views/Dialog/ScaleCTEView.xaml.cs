/*
 * Exportable dialog window that moves itself back under the mouse cursor every time its rendered
 * size changes, not just once on load.
 */
using System.Composition;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;
using System.Windows;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for ScaleCTEView.xaml
    /// </summary>
    [Export]
    public partial class ScaleCTEView : GarsaliaWindow
    {
        public ScaleCTEView() : base(null)
        {
            InitializeComponent();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base call runs first so the new size is in place before repositioning, and every
            // resize snaps the window to the current cursor position.
            base.OnRenderSizeChanged(sizeInfo);
            this.PositionWindowUnderCursor();
        }
    }
}
