/*
 * Wraps a routine for one byte order that reads a single binary face record: a one-byte vertex
 * count, then that many four-byte signed indices, returned as a PlyFace.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class PlyFaceParser
    {
        private readonly Func<BinaryReader, PlyFace> _parseFace;

        private PlyFaceParser(Func<BinaryReader, PlyFace> parseFace)
        {
            _parseFace = parseFace;
        }

        public PlyFace Parse(BinaryReader reader)
        {
            return _parseFace(reader);
        }

        public static PlyFaceParser LittleEndian() => new (reader =>
        {
            var indices = new List<int>();
            // The count is read as one unsigned byte, so a face holds at most 255 indices; a count
            // below 3 makes the PlyFace constructor throw.
            int vertexCountOnLine = reader.ReadByte();
            for (int j = 0; j < vertexCountOnLine; ++j)
            {
                int idx = reader.ReadInt32();
                indices.Add(idx);
            }

            return new PlyFace(indices);
        });

        public static PlyFaceParser BigEndian() => new (reader =>
        {
            static int ParseNextByte(BinaryReader reader)
            {
                // Each index arrives most significant first, so bytes 00 00 01 00 are reversed and
                // decode to 256.
                byte[] bytes = reader.ReadBytes(4);
                Array.Reverse(bytes);
                return BitConverter.ToInt32(bytes, 0);
            }

            var indices = new List<int>();
            int vertexCountOnLine = reader.ReadByte();
            for (int j = 0; j < vertexCountOnLine; ++j)
            {
                int idx = ParseNextByte(reader);
                indices.Add(idx);
            }

            return new PlyFace(indices);
        });
    }
}
