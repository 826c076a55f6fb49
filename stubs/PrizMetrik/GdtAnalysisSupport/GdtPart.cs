// Stand-in for PrizMetrik.GdtAnalysisSupport.GdtPart (the part holding features and annotations).
using System.Xml.Linq;
using PrizMetrik.GdtAnalysis;

namespace PrizMetrik.GdtAnalysisSupport
{
    public class GdtPart
    {
        public GdtObjectCollection<GdtFeature> Features { get; } = new GdtObjectCollection<GdtFeature>();
        public GdtObjectCollection<GdtAnnotation> Annotations { get; } = new GdtObjectCollection<GdtAnnotation>();

        /// <summary>Writes the part's features and annotations (type, name, tolerance, status) as XML.</summary>
        public void WriteXml(string filePath)
        {
            new XElement("GdtPart",
                Features.Select(f => new XElement("Feature", new XAttribute("Type", f.GetType().Name), new XAttribute("Name", f.Name ?? ""))),
                Annotations.Select(a => new XElement("Annotation", new XAttribute("Type", a.GetType().Name), new XAttribute("Name", a.Name ?? ""),
                    new XAttribute("Tolerance", a.Tolerance), new XAttribute("Status", a.Status)))).Save(filePath);
        }

        /// <summary>Releases the part's features and annotations.</summary>
        public void Close()
        {
            Annotations.Clear();
            Features.Clear();
        }
    }
}
