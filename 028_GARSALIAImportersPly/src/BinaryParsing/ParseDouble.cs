/*
 * Builds parsers that read an eight-byte IEEE double from the binary stream and pass it to a
 * coordinate or normal setter, with the byte order chosen at creation.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseDouble : PlyVertexPropertyParser
    {
        protected ParseDouble(
            Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseDouble CreateForLittleEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                var value = r.ReadDouble();
                setValue.SetValue(p, value);
            }
        );

        public static ParseDouble CreateForBigEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                // The eight bytes arrive most significant first, so they are reversed before
                // BitConverter decodes them.
                byte[] bytes = r.ReadBytes(8);
                Array.Reverse(bytes);
                double value = BitConverter.ToDouble(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
