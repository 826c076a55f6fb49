/*
 * Base class for binary vertex property parsers: each one holds a routine that reads one
 * property's bytes from the stream and stores the value in a PlyVertexPrimitive. Create picks the
 * parser class from the header's type name, the setter from the property name and the decoding
 * from the byte order.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public abstract class PlyVertexPropertyParser
    {
        private Action<BinaryReader, PlyVertexPrimitive> ParseSegment { get; init; }

        protected PlyVertexPropertyParser(Action<BinaryReader, PlyVertexPrimitive> parseSegment)
        {
            ParseSegment = parseSegment;
        }

        public void Parse(BinaryReader reader, PlyVertexPrimitive vertexToUpdate)
        {
            ParseSegment(reader, vertexToUpdate);
        }

        public static PlyVertexPropertyParser Create(string type, string name, bool littleEndian)
        {
            // Type names are matched regardless of case, so "FLOAT" and "float" give the same
            // parser.
            type = type.ToLower();
            switch (type)
            {
                case "float32":
                case "float":
                    var parseFloatAction = ParseDoubleAction.Create(name);
                    return littleEndian
                        ? ParseFloat32.CreateForLittleEndian(parseFloatAction)
                        : ParseFloat32.CreateForBigEndian(parseFloatAction);
                case "float64":
                case "double":
                    var parseDoubleAction = ParseDoubleAction.Create(name);
                    return littleEndian
                        ? ParseDouble.CreateForLittleEndian(parseDoubleAction)
                        : ParseDouble.CreateForBigEndian(parseDoubleAction);
                case "int":
                    // An int property named red, green or blue goes to a colour channel; any other
                    // int property, such as x, is stored as a double.
                    return ParseIntAction.RepresentsColor(name, out var parseIntAction) 
                        ? littleEndian
                            ? ParseColorInt.CreateForLittleEndian(parseIntAction) 
                            : ParseColorInt.CreateForBigEndian(parseIntAction) 
                        : littleEndian
                            ? ParseInt.CreateForLittleEndian(ParseDoubleAction.Create(name))
                            : ParseInt.CreateForBigEndian(ParseDoubleAction.Create(name));
                case "uint":
                    var parseUIntAction = ParseDoubleAction.Create(name);
                    return littleEndian ? ParseUInt.CreateForLittleEndian(parseUIntAction) : ParseUInt.CreateForBigEndian(parseUIntAction);
                // Char properties always use an integer setter, so a char property not named red,
                // green or blue is read and then discarded.
                case "char":
                    return littleEndian
                        ? ParseChar.CreateForLittleEndian(ParseIntAction.Create(name))
                        : ParseChar.CreateForBigEndian(ParseIntAction.Create(name));
                // Any other type name, such as uchar or short, has no parser, so the parse fails.
                default:
                    throw new PlyParseException();
            }
        }
    }
}
