/*
 * Wire geometry double storing text, font, size with units, alignment and background options. Text
 * and Font start null, and nothing is measured or rendered.
 */
using System.Drawing;

namespace GARSALIA.Graphics;

internal class GraphicsTextTestDouble : GraphicsWireGeometryTestDouble, IGraphicsText
{
    public string Text { get; set; }
    public string Font { get; set; }
    public double Size { get; set; }
    public TextSizeUnits SizeUnits { get; set; }
    public TextAlignmentType Alignment { get; set; }
    public bool Background { get; set; }
    public Color BackgroundColor { get; set; }
    public bool RoundedBackground { get; set; }
}
