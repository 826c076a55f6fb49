// Stand-in for AvalonEdit's highlighting (ICSharpCode.AvalonEdit.Highlighting): keyword colours read from an .xshd definition.
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>A definition: words and the brush each is drawn with.</summary>
    public sealed class HighlightingDefinition : IHighlightingDefinition
    {
        internal HighlightingDefinition(string name, IDictionary<string, Brush> words)
        {
            Name = name;
            Words = words;
        }

        public string Name { get; }
        internal IDictionary<string, Brush> Words { get; }
    }

    public sealed class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> _byName = new();
        private readonly Dictionary<string, IHighlightingDefinition> _byExtension = new(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Instance { get; } = new();

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            _byName[name] = highlighting;
            foreach (var extension in extensions ?? Array.Empty<string>())
                _byExtension[extension] = highlighting;
        }

        public IHighlightingDefinition GetDefinition(string name) => _byName.TryGetValue(name, out var d) ? d : null;

        public IHighlightingDefinition GetDefinitionByExtension(string extension) => _byExtension.TryGetValue(extension, out var d) ? d : null;
    }

    /// <summary>Colours the whole words of a definition.</summary>
    public class HighlightingColorizer : DocumentColorizingTransformer
    {
        private readonly HighlightingDefinition _definition;

        public HighlightingColorizer(IHighlightingDefinition definition)
        {
            _definition = definition as HighlightingDefinition;
        }

        /// <summary>
        /// Colours only the whole words of the definition's keyword lists, one line at a time;
        /// AvalonEdit's colorizer also applies spans, rules and highlighting that runs across
        /// lines.
        /// </summary>
        protected override void ColorizeLine(DocumentLine line)
        {
            if (_definition == null) return;
            string text = CurrentContext.Document.GetText(line);
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, @"\w+"))
                if (_definition.Words.TryGetValue(m.Value, out var brush))
                    ChangeLinePart(line.Offset + m.Index, line.Offset + m.Index + m.Length, e => e.TextRunProperties.SetForegroundBrush(brush));
        }
    }
}
