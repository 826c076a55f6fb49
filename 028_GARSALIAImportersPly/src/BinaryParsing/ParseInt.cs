/*
 * Builds parsers that read a four-byte signed integer and pass it, widened to double, to a
 * coordinate or normal setter; they serve int properties that are not colour channels.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseInt : PlyVertexPropertyParser
    {
        protected ParseInt(Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseInt CreateForLittleEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                var value = r.ReadInt32();
                setValue.SetValue(p, value);
            }
        );

        public static ParseInt CreateForBigEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                // Big-endian input is reversed before decoding, so bytes FF FF FF FF give -1.
                byte[] bytes = r.ReadBytes(4);
                Array.Reverse(bytes);
                int value = BitConverter.ToInt32(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
