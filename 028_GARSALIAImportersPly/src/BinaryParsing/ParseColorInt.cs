/*
 * Builds parsers that read a four-byte signed integer from the binary stream and pass it to a
 * colour-channel setter, with one factory for each byte order.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseColorInt : PlyVertexPropertyParser
    {
        protected ParseColorInt(Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseColorInt CreateForLittleEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                var value = r.ReadInt32();
                setValue.SetValue(p, value);
            }
        );

        public static ParseColorInt CreateForBigEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                // BinaryReader reads little-endian, so the four bytes are reversed first; bytes 00
                // 00 00 FF become 255.
                byte[] bytes = r.ReadBytes(4);
                Array.Reverse(bytes);
                int value = BitConverter.ToInt32(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
