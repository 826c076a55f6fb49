// Stand-in for Telerik's rich-text format providers (Telerik.Windows.Documents.FormatProviders, .Rtf, .Txt): RTF and plain text
// through WPF's own RTF reader and writer.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders
{
    public interface IDocumentFormatProvider
    {
        string Name { get; }
        IEnumerable<string> SupportedExtensions { get; }
        RadDocument Import(Stream input);
        void Export(RadDocument document, Stream output);
    }

    /// <summary>A provider reading and writing one WPF data format.</summary>
    public abstract class TextBasedFormatProvider : IDocumentFormatProvider
    {
        protected abstract string DataFormat { get; }
        public abstract string Name { get; }
        public abstract IEnumerable<string> SupportedExtensions { get; }

        public RadDocument Import(Stream input)
        {
            var flow = new FlowDocument();
            new TextRange(flow.ContentStart, flow.ContentEnd).Load(input, DataFormat);
            return new RadDocument(flow);
        }

        public RadDocument Import(string input) => Import(new MemoryStream(Encoding.UTF8.GetBytes(input ?? string.Empty)));

        public void Export(RadDocument document, Stream output) => new TextRange(document.Flow.ContentStart, document.Flow.ContentEnd).Save(output, DataFormat);

        public string Export(RadDocument document)
        {
            using var stream = new MemoryStream();
            Export(document, stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    public static class DocumentFormatProvidersManager
    {
        private static readonly List<IDocumentFormatProvider> Providers = new();

        public static IEnumerable<IDocumentFormatProvider> FormatProviders => Providers;

        public static void RegisterFormatProvider(IDocumentFormatProvider provider)
        {
            Providers.RemoveAll(p => p.GetType() == provider.GetType());
            Providers.Add(provider);
        }

        public static IDocumentFormatProvider GetProviderByExtension(string extension) =>
            Providers.FirstOrDefault(p => p.SupportedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase));
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    using Telerik.Windows.Documents.FormatProviders;

    public class RtfFormatProvider : TextBasedFormatProvider
    {
        protected override string DataFormat => DataFormats.Rtf;
        public override string Name => "RtfFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".rtf" };
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    using Telerik.Windows.Documents.FormatProviders;

    public class TxtFormatProvider : TextBasedFormatProvider
    {
        protected override string DataFormat => DataFormats.Text;
        public override string Name => "TxtFormatProvider";
        public override IEnumerable<string> SupportedExtensions => new[] { ".txt" };
    }
}
