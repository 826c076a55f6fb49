/*
 * Code-behind for an exported find-and-replace window: the replace field gets focus on creation,
 * and the window moves under the mouse cursor once loaded. On close, focus returns to the parent
 * element.
 */
using System.Composition;
using System.Windows;
using UI.BusinessLogic.ViewModels.Base;
using UI.Scripting.ViewModels;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Scripting.Wpf.Views
{
    [Export]
    public partial class FindAndReplaceTextView : GarsaliaWindow
    {
        public FindAndReplaceTextView() : base()
        {
            InitializeComponent();
            ToReplace.Focus();
        }
        private void FindAndReplaceTextView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            // Focus is restored only when the view model's window parameters name a UIElement
            // parent.
            if (((ViewBoss)(DataContext as FindAndReplaceTextViewModel))?.WinParams.Parent is UIElement uiElement)
                uiElement.Focus();
        }

    }
}
