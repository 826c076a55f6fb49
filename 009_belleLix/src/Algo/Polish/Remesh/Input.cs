namespace belleLix.Algo.Polish.Remesh
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;

    /// <summary>
    /// Arguments to be provided as inputs.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Mesh to be remeshed.
        /// </summary>
        public Surface.IMMesh MeshToBeRemeshed;
        
        /// <summary>
        /// Minimum value of the edge length.
        /// Default value is 1.0.
        /// </summary>
        public double MinumumEdgeSize = 1.0;

        /// <summary>
        /// Maximum value of the edge length.
        /// Default value is 3.0.
        /// </summary>
        public double MaximumEdgeSize = 3.0;

        /// <summary>
        /// Target error.
        /// Default value is 0.1.
        /// </summary>
        public double TargetError = 0.1;

        /// <summary>
        /// Number of iterations.
        /// Default value is 10.
        /// </summary>
        public uint Iterations = 10;

        /// <summary>
        /// Reproject new vertices onto input mesh.
        /// </summary>
        public bool IsProjectionNeeded = true;
    }
}
