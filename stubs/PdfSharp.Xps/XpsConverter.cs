// Stand-in for PdfSharp.Xps.XpsConverter: each page of the XPS documents is drawn into the PDF as a 150 dpi picture (PDFsharp writes the file);
// text and vectors are not kept as such.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PdfSharp.Xps
{
    public static class XpsConverter
    {
        private const double Dpi = 150;

        /// <summary>Writes the pages of the sequence's fixed documents, from the one at <paramref name="docIndex"/> to the last, into one PDF.</summary>
        public static void Convert(XpsModel.XpsDocument xpsDocument, string pdfFilename, int docIndex)
        {
            var references = xpsDocument.Document.GetFixedDocumentSequence().References;
            if (docIndex < 0 || docIndex >= references.Count)
                throw new ArgumentOutOfRangeException(nameof(docIndex));
            using var pdf = new PdfDocument();
            foreach (var page in references.Skip(docIndex).Select(r => r.GetDocument(false).DocumentPaginator)
                         .SelectMany(paginator => Enumerable.Range(0, paginator.PageCount).Select(paginator.GetPage)))
            {
                var size = page.Size;
                var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width * Dpi / 96), (int)Math.Ceiling(size.Height * Dpi / 96), Dpi, Dpi, PixelFormats.Pbgra32);
                var visual = new DrawingVisual();
                using (var dc = visual.RenderOpen())
                {
                    dc.DrawRectangle(Brushes.White, null, new System.Windows.Rect(size));
                    dc.DrawRectangle(new VisualBrush(page.Visual), null, new System.Windows.Rect(size));
                }
                bitmap.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                var png = new MemoryStream();
                encoder.Save(png);
                png.Position = 0;
                var pdfPage = pdf.AddPage();
                pdfPage.Width = XUnit.FromPoint(size.Width * 72 / 96);
                pdfPage.Height = XUnit.FromPoint(size.Height * 72 / 96);
                using var gfx = XGraphics.FromPdfPage(pdfPage);
                using var image = XImage.FromStream(png);
                gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
            }
            pdf.Save(pdfFilename);
        }
    }
}
