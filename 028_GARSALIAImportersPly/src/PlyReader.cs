/*
 * Entry point for reading PLY files. TryParse parses the header, picks the ASCII or binary reader
 * from its format, reads the contents and validates them. Any exception along the way becomes a
 * false result with a null output.
 */
using System;
using System.IO;
using System.Linq;
using GARSALIA.Importers.Ply.AsciiParsing;
using GARSALIA.Importers.Ply.BinaryParsing;

namespace GARSALIA.Importers.Ply
{
    public static class PlyReader
    {
        public static bool IsPlyFile(string filePath)
        {
            try
            {
                using var fileStream = new StreamReader(filePath);
                var line = fileStream.ReadLine();
                // Only the first line is inspected, so any file whose first line starts with ply
                // passes.
                return line != null && line.StartsWith("ply");
            }
            catch
            {
                return false;
            }
        }

        public static bool TryParse(string filePath, out ParsedPlyFile plyFile)
        {
            plyFile = null;
            try
            {
                var header = PlyFileHeader.Parse(filePath);
                var parser = GetParser(header);
                plyFile = parser.Parse();
                ValidateFileContents(header, plyFile);
                
                return true;
            }
            catch
            {
                plyFile = null;
                return false;
            }
        }

        private static IParsePlyContents GetParser(PlyFileHeader header) => header.FileFormat switch
        {
            FileFormat.ascii => new PlyAsciiParser(header),
            FileFormat.binary_little_endian => new PlyBinaryParser(header),
            FileFormat.binary_big_endian => new PlyBinaryParser(header),
            _ => throw new ArgumentOutOfRangeException()
        };

        private static void ValidateFileContents(PlyFileHeader header, ParsedPlyFile parsedPlyFile)
        {
            // The number of vertices read must equal the declared count; for example, a header
            // promising 8 with only 6 read fails.
            if (header.Elements.First(e => e.IsVertex).TotalNumberOfElements != parsedPlyFile.Vertices.Count)
            {
                throw new PlyParseException();
            }

            foreach (int index in parsedPlyFile.Faces.SelectMany(face => face.VertexIndices))
            {
                // Each face index must fall between 0 and the vertex count minus one; with 8
                // vertices, index 8 fails.
                if (parsedPlyFile.Vertices.Count <= index || index < 0)
                {
                    throw new PlyParseException();
                }
            }
        }
    }
}
