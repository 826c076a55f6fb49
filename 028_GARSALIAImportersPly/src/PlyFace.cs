/*
 * Holds a polygon's vertex indices and requires at least three of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Importers.Ply
{
    public readonly struct PlyFace
    {
        public List<int> VertexIndices { get; }

        public PlyFace(List<int> indices)
        {
            if (indices == null || indices.Count < 3)
            {
                throw new ArgumentException("Cannot create a face with less than 3 points");
            }

            VertexIndices = indices;
        }

        /// <summary>
        /// Returns a copy prefixed with the index count, so indices 4, 5, 6 give 3, 4, 5, 6;
        /// VertexIndices is left unchanged.
        /// </summary>
        public List<int> GetVertexCountAndIndices()
        {
            var indices = VertexIndices.ToList();
            indices.Insert(0, indices.Count);
            return indices;
        }
    }
}
