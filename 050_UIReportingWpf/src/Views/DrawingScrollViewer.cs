/*
 * A scroll viewer that ignores the mouse wheel and skips base handling of arrow keys, so neither
 * of them scrolls the content.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace UI.Reporting.Wpf.Views
{
    public class DrawingScrollViewer : ScrollViewer
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right)
            {
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e) { }
    }
}
