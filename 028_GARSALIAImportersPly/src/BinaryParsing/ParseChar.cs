/*
 * Supplies factories that turn a colour-channel setter into a parser that reads one unsigned byte
 * (0 to 255) from the binary stream for each property.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    /// <summary>
    /// Reads one byte per value into a colour channel through ParseIntAction.
    /// </summary>
    public class ParseChar : PlyVertexPropertyParser
    {
        protected ParseChar(Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseChar CreateForLittleEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                byte value = r.ReadByte();
                setValue.SetValue(p, value);
            }
        );

        /// <summary>
        /// A single byte has no byte order, so this produces the same routine as the little-endian
        /// factory.
        /// </summary>
        public static ParseChar CreateForBigEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                byte value = r.ReadByte();
                setValue.SetValue(p, value);
            }
        );
    }
}
