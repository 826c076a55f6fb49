/*
 * Describes one header element: its name, its declared record count and its ordered list of
 * properties.
 */
using System.Collections.Generic;

namespace GARSALIA.Importers.Ply
{
    public class PlyElement
    {
        public string Name { private get; init; }
        public List<PlyProperty> Properties { get; } = [];
        public int TotalNumberOfElements { get; init; }
        /// <summary>
        /// Name comparisons ignore case, so "Vertex" and "VERTEX" both count as vertex.
        /// </summary>
        public bool IsVertex => Name.ToLower() == "vertex";
        public bool IsFace => Name.ToLower() == "face";

        public override string ToString() => $" \"{Name}\" {nameof(TotalNumberOfElements)}:{TotalNumberOfElements}, {nameof(Properties)}:{Properties.Count}";
    }
}
