// Stand-in for ICSharpCode.AvalonEdit.Utils: pixel snapping.
using System.Windows;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Utils
{
    public static class PixelSnapHelpers
    {
        public static Size GetPixelSize(Visual visual)
        {
            var dpi = VisualTreeHelper.GetDpi(visual);
            return new Size(1 / dpi.DpiScaleX, 1 / dpi.DpiScaleY);
        }

        public static double Round(double value, double pixelSize) => pixelSize * Math.Round(value / pixelSize, MidpointRounding.AwayFromZero);
    }
}
