/*
 * Reads the vertex and face data of a binary PLY file whose header has already been parsed. It
 * builds one vertex parser from the vertex element's properties and one face parser for the file's
 * byte order. It then reopens the file and moves past the header. Finally it walks the elements in
 * header order and reads each element's declared number of records.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class PlyBinaryParser : IParsePlyContents
    {
        private readonly PlyFileHeader _header;

        public PlyBinaryParser(PlyFileHeader header)
        {
            _header = header;
        }

        public ParsedPlyFile Parse()
        {
            var result = new ParsedPlyFile();
            var elements = _header.Elements;
            // First throws if the header declares no vertex element; PlyReader.TryParse turns that
            // into a false result.
            var vertexElement = elements.First(e => e.IsVertex);
            bool isLittleEndian = _header.FileFormat == FileFormat.binary_little_endian;
            var vertexParser = VertexPropertiesParser.Create(vertexElement.Properties, isLittleEndian);
            var plyFaceParser = isLittleEndian ? PlyFaceParser.LittleEndian() : PlyFaceParser.BigEndian();
                
            using var plyStream = new FileStream(_header.FilePath, FileMode.Open, FileAccess.Read);
            using var br = new BinaryReader(plyStream);
            // skip the text header, the binary data starts after end_header
            while (ReadLine(br) != "end_header")
            {
            }

            foreach (PlyElement element in elements)
            {
                int unprocessedCount = element.TotalNumberOfElements;
                if (element.IsVertex)
                {
                    // Reading also stops at the end of the stream, so a short file yields fewer
                    // vertices; PlyReader's validation then rejects the vertex count.
                    for (; unprocessedCount > 0 && br.BaseStream.Position != br.BaseStream.Length; --unprocessedCount)
                    {
                        PlyVertex vector = vertexParser.Parse(br);
                        result.Vertices.Add(vector);
                    }
                }

                if (element.IsFace)
                {
                    for (; unprocessedCount > 0 && br.BaseStream.Position != br.BaseStream.Length; --unprocessedCount)
                    {
                        PlyFace face = plyFaceParser.Parse(br);
                        result.Faces.Add(face);
                    }
                }
            }

            return result;
        }

        private static string ReadLine(BinaryReader br)
        {
            var build = new StringBuilder();
            // Reaching the end of the stream before a newline throws, so a file without end_header
            // fails here.
            while (br.ReadChar() is var currentCharacter && currentCharacter != '\n')
            {
                build.Append(currentCharacter);
            }

            return build.ToString().TrimEnd('\r');
        }
    }
}
