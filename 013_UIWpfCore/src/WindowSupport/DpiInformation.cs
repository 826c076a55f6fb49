using System.Windows;

namespace UI.WpfCore.WindowSupport
{
    /// <summary>
    /// DPI of the monitor the last DPI-aware window was shown on (96 until a window reports it).
    /// </summary>
    public static class DpiInformation
    {
        public static double WpfDpiX { get; private set; } = 96;

        public static double WpfDpiY { get; private set; } = 96;

        internal static void Update(DpiScale dpi)
        {
            WpfDpiX = dpi.PixelsPerInchX;
            WpfDpiY = dpi.PixelsPerInchY;
        }
    }
}
