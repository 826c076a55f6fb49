/*
 * Holds what meshing a cloud with constraint lines uses. Input carries the cloud, multilines to
 * insert, two sizes, a fill flag and a progress delegate. Output carries the mesh and a triangle
 * index array.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.MeshWithConstraintLines
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        // Input
        // Input
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> MultilinesToInsert;
        public double AveragePointDistance;
        public double TriangleSize;
        public bool FillHole;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh Mesh;
        /// <summary>
        /// These indices are unsigned, and the array is null until assigned.
        /// </summary>
        public uint[] TrianglesIndexAlongLines;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
