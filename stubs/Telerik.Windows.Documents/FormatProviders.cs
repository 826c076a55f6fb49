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

    /// <summary>
    /// Keeps a RadRichTextBox's document and an RTF string in step: a new Rtf value is imported into the box, and the
    /// box's edits are exported back into Rtf.
    /// </summary>
    public class RtfDataProvider : FrameworkElement
    {
        public static readonly DependencyProperty RtfProperty = DependencyProperty.Register(nameof(Rtf), typeof(string), typeof(RtfDataProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RtfDataProvider)d).Load()));

        public static readonly DependencyProperty RichTextBoxProperty = DependencyProperty.Register(nameof(RichTextBox), typeof(Telerik.Windows.Controls.RadRichTextBox),
            typeof(RtfDataProvider), new PropertyMetadata(null, (d, e) => ((RtfDataProvider)d).OnRichTextBoxChanged(e)));

        private readonly RtfFormatProvider _formatProvider = new();
        private string _lastRtf;
        private bool _loading;

        public string Rtf { get => (string)GetValue(RtfProperty); set => SetValue(RtfProperty, value); }

        public Telerik.Windows.Controls.RadRichTextBox RichTextBox
        {
            get => (Telerik.Windows.Controls.RadRichTextBox)GetValue(RichTextBoxProperty);
            set => SetValue(RichTextBoxProperty, value);
        }

        private void OnRichTextBoxChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Telerik.Windows.Controls.RadRichTextBox oldBox)
            {
                oldBox.DocumentContentChanged -= OnDocumentContentChanged;
            }
            if (e.NewValue is Telerik.Windows.Controls.RadRichTextBox newBox)
            {
                newBox.DocumentContentChanged += OnDocumentContentChanged;
            }
            _lastRtf = null;
            Load();
        }

        private void Load()
        {
            // A value this provider has just exported is already in the box.
            if (RichTextBox == null || (_lastRtf != null && Rtf == _lastRtf))
            {
                return;
            }
            _loading = true;
            RichTextBox.Document = string.IsNullOrEmpty(Rtf) ? new RadDocument() : _formatProvider.Import(Rtf);
            _lastRtf = Rtf;
            _loading = false;
        }

        private void OnDocumentContentChanged(object sender, EventArgs e)
        {
            if (_loading)
            {
                return;
            }
            _lastRtf = _formatProvider.Export(RichTextBox.Document);
            Rtf = _lastRtf;
        }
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
