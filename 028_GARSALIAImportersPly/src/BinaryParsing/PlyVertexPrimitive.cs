using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    /// <summary>
    /// Collects one vertex's property values while they are parsed, then turns them into a
    /// PlyVertex.
    /// </summary>
    public class PlyVertexPrimitive
    {
        /// <summary>
        /// NaN and int.MinValue mark fields that no parsed property has set.
        /// </summary>
        public double x = double.NaN;
        public double y = double.NaN;
        public double z = double.NaN;
        public int r = int.MinValue;
        public int g = int.MinValue;
        public int b = int.MinValue;
        public double normal_x = double.NaN;
        public double normal_y = double.NaN;
        public double normal_z = double.NaN;

        public PlyVertex CreatePlyVector()
        {
            // A vertex missing any of its three coordinates is rejected with PlyParseException.
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z))
            {
                throw new PlyParseException();
            }

            var plyVertex = new PlyVertex(new NVector3(x, y, z));

            // Colour and normal are attached only when all three of their components were set;
            // Color.FromArgb throws if any channel is outside 0 to 255.
            if (r != int.MinValue && g != int.MinValue && b != int.MinValue)
            {
                plyVertex = plyVertex.AddColor(Color.FromArgb(r, g, b));
            }

            if (!double.IsNaN(normal_x) && !double.IsNaN(normal_y) && !double.IsNaN(normal_z))
            {
                plyVertex = plyVertex.AddNormal(new NVector3(normal_x, normal_y, normal_z));
            }

            return plyVertex;
        }
    }
}
