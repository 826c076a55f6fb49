/*
 * Turns an image toy's bitmap into a uniformly stretched WPF Image and hands it to the report
 * generator with the item's comments. The image source comes from a PNG copy held in memory.
 */
namespace UI.Reporting.Wpf.Reports
{
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using UI.Injection;

    public class ImageReport : Report
    {
        private IDispatcher Dispatcher => IoC.Current.Container.GetInstance<IDispatcher>();

        public override void GenerateReportItems()
        {
            var toy = ToyVmToReport.GetToy();
            if (!(toy is GARSALIA.Data.Metrology.ImageToy imageToy))
            {
                return;
            }

            // WPF elements belong to the thread that creates them, so the Image is created and
            // added inside the dispatcher call.
            Dispatcher.Invoke(() =>
            {
                var bmp = imageToy.TheImage;

                Image img = new Image()
                {
                    Source = GetImageSource(bmp),
                    Stretch = Stretch.Uniform
                };

                ReportGenerator.AddElement(img, ReportItemOptions?.Comments);

            });

        }

        private ImageSource GetImageSource(System.Drawing.Image bmp)
        {
            ImageSource imgsrc = default(ImageSource);
            using (MemoryStream memory = new MemoryStream())
            {
                bmp.Save(memory, ImageFormat.Png);
                // Rewind so the decoder reads the PNG from its first byte.
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                // OnLoad makes the bitmap read the whole stream during EndInit, so the image stays
                // usable after the using block disposes the stream.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.StreamSource = memory;
                bitmapimage.EndInit();

                imgsrc = bitmapimage;
            }

            return imgsrc;
        }
    }
}
