/*
 * Builds parsers for uint properties that read four bytes and pass the value, widened to double,
 * to a coordinate or normal setter.
 */
using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseUInt : PlyVertexPropertyParser
    {
        protected ParseUInt(Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseUInt CreateForLittleEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                var value = r.ReadInt32();
                setValue.SetValue(p, value);
            }
        );

        public static ParseUInt CreateForBigEndian(ParseDoubleAction setValue) => new (
            (r, p) =>
            {
                byte[] bytes = r.ReadBytes(4);
                Array.Reverse(bytes);
                // The bytes arrive most significant first and are reversed, then decoded as
                // unsigned, so FF FF FF FF gives 4294967295.
                uint value = BitConverter.ToUInt32(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
