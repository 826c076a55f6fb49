namespace belleLix.Algo.Analysis.MeshCubature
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
        /// Mesh1.
        /// </summary>
        public Surface.IMMesh Mesh1;

        /// <summary>
        /// Mesh2.
        /// </summary>
        public Surface.IMMesh Mesh2;

        /// <summary>
        /// Vector which defined projection.
        /// </summary>
        public valradex.Math.MGVectorT<double> ProjectionVector;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
