/*
 * Holds one property parser for each vertex property, in header order, and runs them in turn to
 * read a single vertex record from the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    /// <summary>
    /// Converts bytes on a PlyVertex line into a PlyVertex
    /// </summary>
    public class VertexPropertiesParser
    {
        private readonly List<PlyVertexPropertyParser> _byteParsers;

        private VertexPropertiesParser(List<PlyVertexPropertyParser> byteParsers)
        {
            _byteParsers = byteParsers;
        }

        public PlyVertex Parse(BinaryReader reader)
        {
            var v = new PlyVertexPrimitive();
            // The parsers must run in declaration order because each one consumes its property's
            // bytes from the shared reader; a different order would misalign every later field.
            foreach (PlyVertexPropertyParser byteParser in _byteParsers)
            {
                byteParser.Parse(reader, v);
            }

            return v.CreatePlyVector();
        }

        public static VertexPropertiesParser Create(List<PlyProperty> plyProperties, bool littleEndian) 
            => new(plyProperties.Select(prop => PlyVertexPropertyParser.Create(prop.Type, prop.Name, littleEndian)).ToList());
    }
}
