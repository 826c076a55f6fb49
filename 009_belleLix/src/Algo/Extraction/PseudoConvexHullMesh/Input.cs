namespace belleLix.Algo.Extraction.PseudoConvexHullMesh
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Mesh.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Radius of alpha.
        /// </summary>
        public double AlphaRadius;

        /// <summary>
        /// Offset.
        /// </summary>
        public double Offset;

        /// <summary>
        /// If true take the triangle orientation.
        /// </summary>
        public bool TakeTriangleOrientation;

        /// <summary>
        /// Max number of triangles to consider.
        /// </summary>
        public uint MaxNbTriangles;

        /// <summary>
        /// Repair hull.
        /// Default value is true.
        /// </summary>
        public bool RepairHull = true;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
