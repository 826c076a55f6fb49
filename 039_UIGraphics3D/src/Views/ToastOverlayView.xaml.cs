/*
 * Code-behind for a shared, exported toast overlay control. Releasing the mouse on a toast body
 * marks that element by setting its Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using GARSALIA.Core;
using System.Composition;
using UI.BusinessLogic;

namespace UI.Graphics3D.Views
{
    [Export, Shared]
    public partial class ToastOverlayView : UserControl
    {
        public ToastOverlayView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The sender is cast to FrameworkElement, so this handler must only be attached to
        /// elements of that type.
        /// </summary>
        private void Body_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            ((FrameworkElement)sender).Tag = "OFF";
        }
    }
}
