/*
 * Builds a three-component vector from a split vertex line, reading each component from a token
 * position chosen at construction; the same class serves positions and normals.
 */
using System.Globalization;
using GARSALIA.Core;

namespace GARSALIA.Importers.Ply.AsciiParsing.ParsingIndices;

public class CoordinateParser
{
    private readonly int _xSegment;

    private readonly int _ySegment;

    private readonly int _zSegment;

    public CoordinateParser(int xSegment, int ySegment, int zSegment)
    {
        _xSegment = xSegment;
        _ySegment = ySegment;
        _zSegment = zSegment;
    }

    public NVector3 Parse(string[] segments)
    {
        var x = ParseValue(segments[_xSegment]);
        var y = ParseValue(segments[_ySegment]);
        var z = ParseValue(segments[_zSegment]);
        return new NVector3(x, y, z);
    }

    private double ParseValue(string segment)
    {
        // Invariant culture keeps the dot as the decimal separator on any locale, so "1.5" reads
        // as 1.5.
        return double.Parse(segment, CultureInfo.InvariantCulture);
    }
}
