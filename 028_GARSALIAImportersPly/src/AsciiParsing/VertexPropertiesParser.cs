/*
 * Turns one ASCII vertex line into a PlyVertex, using position, normal and colour parsers built
 * once from the header's property names.
 */
using System.Collections.Generic;
using GARSALIA.Importers.Ply.AsciiParsing.ParsingIndices;

namespace GARSALIA.Importers.Ply.AsciiParsing;

public class VertexPropertiesParser
{
    public VertexPropertiesParser(VertexPropertyParsingIndices parseIndices)
    {
        ParseXYZ = parseIndices.ParseXYZ();
        ParseNormals = parseIndices.ParseNormal();
        ParseColor = parseIndices.ParseColor();
    }

    private CoordinateParser ParseXYZ { get; }
    private CoordinateParser? ParseNormals { get; }
    private ColorParser? ParseColor { get; }

    public PlyVertex Parse(string line)
    {
        // Splits on spaces only and drops empty tokens, so "1  2 3" gives three tokens, and the
        // header indices point straight into this array. A line with fewer tokens than the highest
        // index throws IndexOutOfRangeException.
        var segments = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var vertex = new PlyVertex(ParseXYZ.Parse(segments));
        if (ParseNormals != null)
            vertex = vertex.AddNormal(ParseNormals.Parse(segments));
        if (ParseColor != null)
            vertex = vertex.AddColor(ParseColor.Parse(segments));
        return vertex;
    }

    public static VertexPropertiesParser Create(List<string> vectorHeader)
    {
        var parsingIndices = VertexPropertyParsingIndices.Create(vectorHeader);
        return new VertexPropertiesParser(parsingIndices);
    }
}
