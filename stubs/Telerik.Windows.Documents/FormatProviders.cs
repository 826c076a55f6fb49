// Stand-in for Telerik's rich-text format providers (Telerik.Windows.Documents.FormatProviders, .Rtf, .Txt): RTF and plain text
// through WPF's own RTF reader and writer; RTF keeps each field as an RTF field group holding its code and result.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Model.Fields;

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

        public virtual RadDocument Import(Stream input)
        {
            var flow = new FlowDocument();
            new TextRange(flow.ContentStart, flow.ContentEnd).Load(input, DataFormat);
            return new RadDocument(flow);
        }

        public RadDocument Import(string input) => Import(new MemoryStream(Encoding.UTF8.GetBytes(input ?? string.Empty)));

        public virtual void Export(RadDocument document, Stream output) => new TextRange(document.Flow.ContentStart, document.Flow.ContentEnd).Save(output, DataFormat);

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

        /// <summary>
        /// Writes each field as {\field{\*\fldinst CODE}{\fldrslt RESULT}}: WPF writes a copy of the document in which each
        /// field's text is a marker, and the marker is then replaced by the field's group.
        /// </summary>
        public override void Export(RadDocument document, Stream output)
        {
            var fields = document.EnumerateChildrenOfType<FieldRangeStart>().ToList();
            if (fields.Count == 0)
            {
                base.Export(document, output);
                return;
            }

            var copy = new RadDocument((FlowDocument)XamlReader.Parse(XamlWriter.Save(document.Flow)));
            var marker = Guid.NewGuid().ToString("N");
            var groups = new List<string>();
            foreach (var host in Descendants(copy.Flow).OfType<System.Windows.Documents.Span>().ToList())
            {
                var start = fields.FirstOrDefault(f => f.Id.Equals(host.Tag));
                if (start == null) continue;
                var code = (start.Field as CodeBasedField)?.FieldCode ?? start.Field.FieldTypeName;
                groups.Add(@"{\field{\*\fldinst " + Escape(code) + @"}{\fldrslt " + Escape(new TextRange(host.ContentStart, host.ContentEnd).Text) + "}}");
                // The marker takes the formatting of the field's first run, which the group then sits in.
                var run = host.Inlines.FirstInline as Run ?? new Run();
                host.Inlines.Clear();
                run.Text = marker + (groups.Count - 1) + "@";
                host.Inlines.Add(run);
            }

            using var stream = new MemoryStream();
            base.Export(copy, stream);
            var rtf = Regex.Replace(Encoding.UTF8.GetString(stream.ToArray()), marker + @"(\d+)@", m => groups[int.Parse(m.Groups[1].Value)]);
            var bytes = Encoding.UTF8.GetBytes(rtf);
            output.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads each field group whose type is registered with CodeBasedFieldFactory back into a field with its code, showing
        /// its result; other field groups are left to WPF's reader.
        /// </summary>
        public override RadDocument Import(Stream input)
        {
            var rtf = new StreamReader(input, Encoding.UTF8).ReadToEnd();
            var marker = Guid.NewGuid().ToString("N");
            var fields = new List<(CodeBasedField Field, string Result)>();
            var text = new StringBuilder();
            int position = 0;
            for (int i = rtf.IndexOf(@"{\field", StringComparison.Ordinal); i >= 0; i = rtf.IndexOf(@"{\field", position, StringComparison.Ordinal))
            {
                int end = GroupEnd(rtf, i);
                var group = rtf.Substring(i, end - i);
                var code = GroupText(group, @"{\*\fldinst");
                var field = (group.Length > 7 && char.IsLetter(group[7])) || code == null ? null : CodeBasedFieldFactory.CreateField(code.Trim().Split(' ')[0]);
                text.Append(rtf, position, i - position);
                if (field == null)
                {
                    text.Append(group);
                }
                else
                {
                    field.SetCode(code.Trim());
                    fields.Add((field, GroupText(group, @"{\fldrslt") ?? string.Empty));
                    text.Append(marker).Append(fields.Count - 1).Append('@');
                }
                position = end;
            }
            text.Append(rtf, position, rtf.Length - position);

            var document = base.Import(new MemoryStream(Encoding.UTF8.GetBytes(text.ToString())));
            var pattern = new Regex(marker + @"(\d+)@");
            Run run;
            while ((run = Descendants(document.Flow).OfType<Run>().FirstOrDefault(r => pattern.IsMatch(r.Text))) != null)
            {
                var match = pattern.Match(run.Text);
                var (field, result) = fields[int.Parse(match.Groups[1].Value)];
                var shown = Telerik.Windows.Documents.Model.Span.From(run);
                shown.Text = result;
                var tail = Telerik.Windows.Documents.Model.Span.From(run);
                tail.Text = run.Text.Substring(match.Index + match.Length);
                run.Text = run.Text.Substring(0, match.Index);

                var start = new FieldRangeStart(field);
                var host = start.ToFlow();
                ((System.Windows.Documents.Span)host).Inlines.Add(shown.ToFlow());
                run.SiblingInlines.InsertAfter(run, host);
                if (tail.Text.Length > 0) run.SiblingInlines.InsertAfter(host, tail.ToFlow());
                if (run.Text.Length == 0) run.SiblingInlines.Remove(run);
                document.Fields.Add(start);
            }
            return document;
        }

        /// <summary>The elements under <paramref name="parent"/>, in document order.</summary>
        private static IEnumerable<DependencyObject> Descendants(DependencyObject parent) =>
            LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>().SelectMany(c => Descendants(c).Prepend(c));

        private static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}') escaped.Append('\\').Append(c);
                else if (c > 127) escaped.Append(@"\u").Append((short)c).Append('?');
                else if (c != '\r' && c != '\n') escaped.Append(c);
            }
            return escaped.ToString();
        }

        /// <summary>The index just past the group that opens at <paramref name="start"/>.</summary>
        private static int GroupEnd(string rtf, int start)
        {
            int depth = 0;
            for (int i = start; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\') i++;
                else if (rtf[i] == '{') depth++;
                else if (rtf[i] == '}' && --depth == 0) return i + 1;
            }
            return rtf.Length;
        }

        /// <summary>The plain text of the group opening with <paramref name="opening"/> inside <paramref name="group"/>, or null.</summary>
        private static string GroupText(string group, string opening)
        {
            int start = group.IndexOf(opening, StringComparison.Ordinal);
            if (start < 0) return null;
            // The space after the opening control word only ends it.
            var rtf = group.Substring(start + opening.Length, GroupEnd(group, start) - 1 - start - opening.Length);
            if (rtf.StartsWith(' ')) rtf = rtf.Substring(1);
            var text = new StringBuilder();
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{' || c == '}' || c == '\r' || c == '\n') continue;
                if (c != '\\') { text.Append(c); continue; }
                if (++i == rtf.Length) break;
                if (rtf[i] == '\'' && i + 2 < rtf.Length)
                {
                    text.Append((char)Convert.ToByte(rtf.Substring(i + 1, 2), 16));
                    i += 2;
                    continue;
                }
                if (!char.IsLetter(rtf[i])) { text.Append(rtf[i]); continue; }
                int word = i;
                while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                var name = rtf.Substring(word, i - word);
                int parameter = i;
                if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i]))) i++;
                while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
                var value = rtf.Substring(parameter, i - parameter);
                if (i < rtf.Length && rtf[i] == ' ') i++;
                // \uN is a character, followed by one fallback character for readers without Unicode.
                if (name == "u" && short.TryParse(value, out short unicode))
                {
                    text.Append((char)unicode);
                    i++;
                }
                i--;
            }
            return text.ToString();
        }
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
