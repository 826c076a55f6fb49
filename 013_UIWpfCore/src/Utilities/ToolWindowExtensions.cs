using System.Windows;
using Telerik.Windows.Controls.Docking;

namespace UI.WpfCore.Utilities
{
    /// <summary>
    /// Helpers for floating docking tool windows.
    /// </summary>
    public static class ToolWindowExtensions
    {
        /// <summary>
        /// Moves a tool window that lies wholly outside the virtual screen to the middle of the primary work area.
        /// </summary>
        public static void CenterToolWindowIfOffscreen(this ToolWindow toolWindow)
        {
            var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                                  SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            if (screen.IntersectsWith(new Rect(toolWindow.Left, toolWindow.Top, toolWindow.ActualWidth, toolWindow.ActualHeight)))
            {
                return;
            }

            var work = SystemParameters.WorkArea;
            toolWindow.Left = work.Left + (work.Width - toolWindow.ActualWidth) / 2;
            toolWindow.Top = work.Top + (work.Height - toolWindow.ActualHeight) / 2;
        }
    }
}
