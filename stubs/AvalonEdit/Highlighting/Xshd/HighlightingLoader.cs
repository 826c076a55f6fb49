// Stand-in for ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader: reads the named colours and keyword lists of an .xshd file.
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        /// <summary>
        /// Reads only named colours and keyword lists and ignores the resolver, whereas
        /// AvalonEdit's loader also builds spans, rules and imported definitions.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            var root = XDocument.Load(reader).Root;
            var colors = root.Descendants().Where(e => e.Name.LocalName == "Color" && e.Attribute("name") != null)
                .ToDictionary(e => e.Attribute("name").Value, e => (string)e.Attribute("foreground"));
            var words = new Dictionary<string, Brush>();
            foreach (var keywords in root.Descendants().Where(e => e.Name.LocalName == "Keywords"))
            {
                string color = (string)keywords.Attribute("color") ?? (string)keywords.Attribute("foreground");
                if (color != null && colors.TryGetValue(color, out var named)) color = named;
                if (color == null) continue;
                var brush = (Brush)new BrushConverter().ConvertFromString(color);
                foreach (var word in keywords.Elements().Where(e => e.Name.LocalName == "Word"))
                    words[word.Value.Trim()] = brush;
            }
            return new HighlightingDefinition((string)root.Attribute("name"), words);
        }
    }
}
