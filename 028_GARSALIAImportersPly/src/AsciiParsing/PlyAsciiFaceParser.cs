/*
 * Parses one whitespace-separated ASCII face line: the first number is the vertex count and the
 * rest are vertex indices. It checks that the count matches before it builds a PlyFace.
 */
using System;
using System.Collections.Generic;

namespace GARSALIA.Importers.Ply.AsciiParsing
{
    public static class PlyAsciiFaceParser
    {
        public static PlyFace Parse(string line)
        {
            string[] split = line.Split([' '], StringSplitOptions.RemoveEmptyEntries);
            // An empty line or a lone count has no indices, so it is rejected. int.Parse throws
            // FormatException on a token that is not a number.
            if (split.Length <= 1)
            {
                throw new InvalidOperationException("Failed to parse face information.");
            }
            
            var indices = new List<int>();
            int columnCount = int.Parse(split[0]);
            for (int i = 1; i < split.Length; i++)
            {
                var idx = int.Parse(split[i]);
                indices.Add(idx);
            }

            // For "3 0 1 2" the count 3 matches the three indices; "4 0 1 2" throws here.
            if (columnCount != indices.Count)
            {
                throw new InvalidOperationException(
                    $"Expected {columnCount} indices for face, line only reports {indices.Count} faces.");
            }

            return new PlyFace(indices);
        }
    }
}
