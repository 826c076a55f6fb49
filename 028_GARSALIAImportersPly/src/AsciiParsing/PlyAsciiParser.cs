/*
 * Reads the data section of an ASCII PLY file into vertices and faces, taking the file path and
 * element list from the already-parsed header. It builds one vertex parser from the vertex
 * element's property names, reopens the file and skips past the end_header line. It then walks the
 * elements in header order, reading exactly as many lines as each vertex or face element declares.
 */
using System;
using System.Linq;

namespace GARSALIA.Importers.Ply.AsciiParsing;

public class PlyAsciiParser : IParsePlyContents
{
    private readonly PlyFileHeader _header;

    public PlyAsciiParser(PlyFileHeader header)
    {
        _header = header;
    }

    public ParsedPlyFile Parse()
    {
        var result = new ParsedPlyFile();
        var elements = _header.Elements;

        // First throws InvalidOperationException when the header lists no vertex element.
        var parser =
            VertexPropertiesParser.Create(
                (from p in elements.First(e => e.IsVertex).Properties select p.Name).ToList());

        using var fileStream = new System.IO.FileStream(_header.FilePath, System.IO.FileMode.Open,
            System.IO.FileAccess.Read);
        using var reader = new System.IO.StreamReader(fileStream);
        string? line;
        // Stops just past end_header, or at end of file if that line is missing; in the latter
        // case the first vertex read gets null and throws PlyParseException.
        do
        {
            line = reader.ReadLine();
        } while (line != null && !(line.Trim() == "end_header"));

        foreach (var element in elements)
        {
            if (element.IsVertex)
            {
                for (var i = element.TotalNumberOfElements; i > 0; i--)
                {
                    var thisLine = reader.ReadLine();
                    if (thisLine is null)
                        throw new PlyParseException();
                    var parsedVertex = parser.Parse(thisLine);
                    result.Vertices.Add(parsedVertex);
                }
            }

            if (element.IsFace)
            {
                for (var i = element.TotalNumberOfElements; i > 0; i--)
                {
                    var thisLine = reader.ReadLine();
                    if (thisLine is null)
                        throw new PlyParseException();
                    var parsedFace = PlyAsciiFaceParser.Parse(thisLine);
                    result.Faces.Add(parsedFace);
                }

                // Runs only when faces are the last element, so lines of elements listed after
                // faces are not read as extra faces.
                if (Equals(element, elements.Last()))
                    VerifyDoesNotHaveAnyAdditionalFaces(reader);
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the rest of the file until one line parses as a face, then throws. Lines the face
    /// parser rejects are skipped, so only a parseable trailing line causes the error.
    /// </summary>
    private static void VerifyDoesNotHaveAnyAdditionalFaces(System.IO.StreamReader reader)
    {
        bool foundAnyAdditionalFaces = false;
        while (true)
        {
            var thisLine = reader.ReadLine();
            if (thisLine is null) break;
            if (foundAnyAdditionalFaces) break;

            try
            {
                PlyAsciiFaceParser.Parse(thisLine);
                foundAnyAdditionalFaces = true;
            }
            catch
            {
                // ignored
            }
        }

        if (foundAnyAdditionalFaces)
            throw new PlyParseException();
    }
}
