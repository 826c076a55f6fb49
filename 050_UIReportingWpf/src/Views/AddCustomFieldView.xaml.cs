/*
 * Custom field window. After its content renders, it focuses the first visual child of
 * DescriptionField. Cancel closes it, and each render size change moves it back under the mouse
 * cursor.
 */
using System;
using System.Composition;
using System.Windows;
using System.Windows.Media;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;
using UI.WpfCore.Controls;


namespace UI.Reporting.Wpf.Views
{
    [Export]
    public partial class AddCustomFieldView : GarsaliaWindow
	{
	    public AddCustomFieldView() : base(null) 
		{
		    InitializeComponent();
		}

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // GetChild throws if DescriptionField has no visual child by the time the content
            // renders.
            var grandChild = (UIElement) VisualTreeHelper.GetChild(DescriptionField, 0);
            grandChild.Focus();
        }
      
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
          
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            //Make the window shown close to the mouse, not the parent menu
            base.OnRenderSizeChanged(sizeInfo);
            this.PositionWindowUnderCursor();

        }
    }
}
