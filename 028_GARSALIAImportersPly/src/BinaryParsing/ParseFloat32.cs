/*
 * Builds parsers that read a four-byte IEEE single from the binary stream and widen it to double
 * for a coordinate or normal setter, with one factory for each byte order.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseFloat32 : PlyVertexPropertyParser
    {
        protected ParseFloat32(
            Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseFloat32 CreateForLittleEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                var value = r.ReadSingle();
                setValue.SetValue(p, value);
            }
        );

        public static ParseFloat32 CreateForBigEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                // The four bytes arrive most significant first, so they are reversed before
                // decoding.
                byte[] bytes = r.ReadBytes(4);
                Array.Reverse(bytes);
                float value = BitConverter.ToSingle(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
