/*
 * Records the token position of each known vertex property in a data line and hands those
 * positions to coordinate and colour parsers. Create scans the header's property names once, and
 * the resulting indices are reused for every vertex line. Position is required. Normals and colour
 * are optional, and each produces a parser only when all three of its components were found.
 */
using System.Collections.Generic;
using GARSALIA.Core.Annotations;

namespace GARSALIA.Importers.Ply.AsciiParsing.ParsingIndices;

public struct VertexPropertyParsingIndices
{
    public int x;
    public int y;
    public int z;
    public int? r;
    public int? g;
    public int? b;
    public int? normal_x;
    public int? normal_y;
    public int? normal_z;

    public CoordinateParser ParseXYZ()
    {
        return new CoordinateParser(x, y, z);
    }

    [CanBeNull]
    public CoordinateParser ParseNormal()
    {
        if (normal_x == null || normal_y == null || normal_z == null)
            return null;

        return new CoordinateParser(normal_x.Value, normal_y.Value, normal_z.Value);
    }

    [CanBeNull]
    public ColorParser ParseColor()
    {
        if (r == null || g == null || b == null)
            return null;

        return new ColorParser(r.Value, g.Value, b.Value);
    }

    /// <summary>
    /// Matches names case-insensitively, so "X" counts as x. If a name appears twice, the later
    /// position wins. Unknown names such as "alpha" are skipped but still take up a position.
    /// Example: x, y, z, red, green, blue gives x=0, y=1, z=2, r=3, g=4, b=5, while x, y, z, red,
    /// green gives no colour parser.
    /// </summary>
    public static VertexPropertyParsingIndices Create(List<string> vectorHeader)
    {
        var x = -1;
        var y = -1;
        var z = -1;
        int? red = null;
        int? green = null;
        int? blue = null;
        int? normalX = null;
        int? normalY = null;
        int? normalZ = null;

        for (var i = 0; i < vectorHeader.Count; i++)
        {
            var header = vectorHeader[i].ToLower();
            switch (header)
            {
                case "x":
                    x = i;
                    break;
                case "y":
                    y = i;
                    break;
                case "z":
                    z = i;
                    break;
                case "red":
                    red = i;
                    break;
                case "green":
                    green = i;
                    break;
                case "blue":
                    blue = i;
                    break;
                case "normal_x":
                    normalX = i;
                    break;
                case "normal_y":
                    normalY = i;
                    break;
                case "normal_z":
                    normalZ = i;
                    break;
            }
        }

        if (x == -1 || y == -1 || z == -1)
            throw new PlyParseException();


        return new VertexPropertyParsingIndices
        {
            x = x,
            y = y,
            z = z,
            r = red,
            g = green,
            b = blue,
            normal_x = normalX,
            normal_y = normalY,
            normal_z = normalZ
        };
    }
}
