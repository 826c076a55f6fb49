using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Importers.Ply
{
    /// <summary>
    /// Holds the parsed points and polygons; face indices refer to positions in Vertices.
    /// </summary>
    public class ParsedPlyFile
    {
        public List<PlyVertex> Vertices { get; private init; } = [];
        public List<PlyFace> Faces { get; private init; } = [];

        /// <param name="fileUnits">The unit system of the file. When converting between metric (millimeters, centimeters, meters) and imperial (in, feet), the factor taking scale and not translation into account, is used in a 1:1 fashion, meaning that an artist would say that the scale factor is one. This assumes, for as long as I have no better technical understanding, that the unit that the Ply file is set to is correct.</param>
        public ParsedPlyFile ConvertToUnits(UnitOfLength.UnitType fileUnits, UnitOfLength.UnitType desiredUnits) =>
            new ParsedPlyFile
            {
                Vertices = Vertices.Select(v => v.Convert(fileUnits, desiredUnits)).ToList(),
                Faces = Faces
            };
    }
}
