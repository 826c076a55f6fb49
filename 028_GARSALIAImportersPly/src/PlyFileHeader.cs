/*
 * Reads the text header of a PLY file into its format, its elements and their properties. The
 * first line must start with ply and the second must name a format. Later lines are scanned until
 * end_header or the end of the file: each element line opens a new element, and each property line
 * joins the latest one. Any failure while reading is rethrown as InvalidOperationException
 * carrying the original message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GARSALIA.Importers.Ply
{
    public class PlyFileHeader
    {
        public List<PlyElement> Elements { get; init; }
        public string FilePath { get; init; }
        public FileFormat FileFormat { get; init; }

        public static PlyFileHeader Parse(string filePath)
        {
            var elements = new List<PlyElement>();
            var fileFormat = FileFormat.ascii;
            using var fileStream = new StreamReader(filePath);
            try
            {
                var line = fileStream.ReadLine();
                if (line == null || !line.StartsWith("ply"))
                {
                    throw new PlyParseException();
                }

                fileFormat = ReadFileFormat(fileStream);
                
                while (true)
                {
                    var lineRead = fileStream.ReadLine();
                    if (lineRead == null)
                    {
                        break;
                    }
                    // Trimming lets indented lines match the keyword checks below.
                    lineRead = lineRead.Trim();

                    if (lineRead.StartsWith("end_header"))
                    {
                        break;
                    }

                    if (lineRead.StartsWith("element"))
                    {
                        // An element line such as "element vertex 8" yields the name vertex and
                        // the count 8; a line the pattern rejects is skipped.
                        var match = Regex.Match(lineRead, @"element\s+(\w+)\s+(\d+)");
                        if (match.Success)
                        {
                            string name = match.Groups[1].Value;
                            int count = int.Parse(match.Groups[2].Value);
                            var element = new PlyElement { Name = name, TotalNumberOfElements = count };
                            elements.Add(element);
                        }
                    }
                    else if (lineRead.StartsWith("property"))
                    {
                        // Only the first two words after property are captured, so "property list
                        // uchar int vertex_indices" records the type list and the name uchar.
                        var match = Regex.Match(lineRead, @"property\s+(\w+)\s+(\w+)");
                        if (match.Success)
                        {
                            string type = match.Groups[1].Value;
                            string name = match.Groups[2].Value;
                            var property = new PlyProperty { Type = type, Name = name };
                            // A property that comes before any element line has no element to
                            // join, so it is dropped.
                            elements.LastOrDefault()?.Properties.Add(property);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Error parsing PLY header: " + e.Message);
            }


            return new PlyFileHeader {Elements = elements, FileFormat = fileFormat, FilePath = filePath };
        }

        private static FileFormat ReadFileFormat(StreamReader reader)
        {
            var line = reader.ReadLine();
            // The checks use Contains, so "format binary_little_endian 1.0" matches. Ascii is
            // tried first, and a missing or unknown format line throws.
            if (line != null && line.Contains(FileFormat.ascii.ToString()))
            {
                return FileFormat.ascii;
            }

            if (line != null && line.Contains(FileFormat.binary_big_endian.ToString()))
            {
                return FileFormat.binary_big_endian;
            }

            if (line != null && line.Contains(FileFormat.binary_little_endian.ToString()))
            {
                return FileFormat.binary_little_endian;
            }

            throw new PlyParseException();
        }
    }
}
