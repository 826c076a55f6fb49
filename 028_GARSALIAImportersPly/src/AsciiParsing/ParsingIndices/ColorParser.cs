/*
 * Reads one RGB colour from a split vertex line, taking the red, green and blue channels from
 * token positions fixed at construction.
 */
using System.Drawing;

namespace GARSALIA.Importers.Ply.AsciiParsing.ParsingIndices;

public class ColorParser
{
    private readonly int _bSegment;

    private readonly int _gSegment;

    private readonly int _rSegment;

    public ColorParser(int rSegment, int gSegment, int bSegment)
    {
        _rSegment = rSegment;
        _gSegment = gSegment;
        _bSegment = bSegment;
    }

    public Color Parse(string[] segments)
    {
        var r = ParseColor(segments[_rSegment]);
        var g = ParseColor(segments[_gSegment]);
        var b = ParseColor(segments[_bSegment]);

        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Accepts only integers from 0 to 255, so "256" or "-1" throws, and a token that is not an
    /// integer fails inside int.Parse.
    /// </summary>
    private int ParseColor(string lineSegment)
    {
        var value = int.Parse(lineSegment);
        if (value is < 0 or > 255)
            throw new System.InvalidOperationException("Could not parse color value");

        return value;
    }
}
