/*
 * Holds what a quick mesh reduction uses. Input carries a vertex count, an angle built from 0
 * degrees and a progress delegate. InOut carries the mesh itself, and Output carries a count of
 * suppressed vertices.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.MeshQuickReduce
{
    public class Input
    {
        /// <summary>
        /// This field is unsigned, so a negative count cannot be expressed, and it is 0 when left
        /// unset.
        /// </summary>
        public uint NumberOfVerticesToKeep;
        /// Default value = 0
        public belleLix.Unit.Radian Angle = belleLix.Unit.Radian.FromDegree(0);
        public valradex.ProgressDelegate Thermo;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
    public class Output
    {
        public uint NumberOfSuppressedVertices;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
