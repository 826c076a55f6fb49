using System;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    /// <summary>
    /// Reads two bytes per value into a colour channel through ParseIntAction.
    /// </summary>
    public class ParseChar : PlyVertexPropertyParser
    {
        protected ParseChar(Action<BinaryReader, PlyVertexPrimitive> parseSegment) : base(parseSegment)
        {
        }

        public static ParseChar CreateForLittleEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                byte[] bytes = r.ReadBytes(2);
                char value = BitConverter.ToChar(bytes, 0);
                setValue.SetValue(p, value);
            }
        );

        public static ParseChar CreateForBigEndian(ParseIntAction setValue) => new (
            (r, p) =>
            {
                byte[] bytes = r.ReadBytes(2);
                Array.Reverse(bytes);
                char value = BitConverter.ToChar(bytes, 0);
                setValue.SetValue(p, value);
            }
        );
    }
}
