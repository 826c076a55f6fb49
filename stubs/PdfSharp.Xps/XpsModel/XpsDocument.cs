// Stand-in for PdfSharp.Xps.XpsModel.XpsDocument: an XPS file opened for conversion.
using System.IO;
using System.IO.Packaging;

namespace PdfSharp.Xps.XpsModel
{
    public class XpsDocument
    {
        private XpsDocument(string path)
        {
            Path = path;
            Document = new System.Windows.Xps.Packaging.XpsDocument(path, FileAccess.Read, CompressionOption.NotCompressed);
        }

        public string Path { get; }

        internal System.Windows.Xps.Packaging.XpsDocument Document { get; }

        public static XpsDocument Open(string path) => new XpsDocument(path);

        public void Close() => Document.Close();
    }
}
