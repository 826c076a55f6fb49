/*
 * User control that hosts a 3D graphics view and its controls panel. Each public operation runs
 * through Dispatcher.Invoke: showing or collapsing the controls, attaching a graphics pane to the
 * view's attach point, or putting a captured still image in place of the live graphics. A capture
 * is a System.Drawing image, which is turned into a WPF bitmap by saving it as PNG to memory.
 * Dispose passes on to the 3D view.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using UI.Graphics3D.Views;
using UI.Interfaces.Reports;
using Image = System.Drawing.Image;
using ImageView = System.Windows.Controls.Image;
using GARSALIA.GraphicsPanes;

namespace UI.Reporting.Wpf.Views
{

    public partial class DrawingGraphicsWithControlsView : UserControl, IDrawingEditControls, IDisposable
    {
        public DrawingGraphicsWithControlsView()
        {
            InitializeComponent();
        }

        public void SetControlsVisibility(bool visible)
        {
            // Collapsed, unlike Hidden, takes the panel out of layout.
            Dispatcher.Invoke(() => { return GraphicsControlsView.Visibility = visible? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed; });
        }

        public void RestoreGraphicsPane(IGraphicsPane graphicsPane)
        {
            // Reattaching the pane undoes ReplaceGraphicsWithImage, which had put an image in the
            // attach point.
            Dispatcher.Invoke(()=> graphicsPane.SetAttachPoint(GraphicsView3D.AttachPoint));
        }

        public void ReplaceGraphicsWithImage()
        {
            Dispatcher.Invoke(() =>
            {
                var i = GetImageFromGraphics(GraphicsView3D.GraphicsPane);
                // If the capture returns null, the live graphics stay in place.
                if (i != null)
                    GraphicsView3D.AttachPoint.Child = i;
            });
        }


        private static ImageView GetImageFromGraphics(IGraphicsPane graphicsPane)
        {
            Image temp = graphicsPane.CaptureGraphicsToImage(3d);
            if (temp == null) return null;
            var result = new ImageView();
            result.Source = ImageToImageSource(temp);
            // The GDI image can be disposed because its pixels have already been read into the
            // BitmapImage.
            temp.Dispose();
            return result;
        }

        private static BitmapImage ImageToImageSource(Image source)
        {
            using (var stream = new MemoryStream())
            {
                source.Save(stream, ImageFormat.Png);
                // Rewinding is required after Save. Otherwise the bitmap would read from the end
                // of the stream.
                stream.Position = 0;
                var imageSource = new BitmapImage();
                imageSource.BeginInit();
                imageSource.StreamSource = stream;
                // OnLoad makes EndInit read the whole stream, so the bitmap stays usable after the
                // using block disposes the MemoryStream.
                imageSource.CacheOption = BitmapCacheOption.OnLoad;
                imageSource.EndInit();
                return imageSource;
            }
        }

        public void Dispose()
        {
            GraphicsView3D.Dispose();
        }
    }

}
