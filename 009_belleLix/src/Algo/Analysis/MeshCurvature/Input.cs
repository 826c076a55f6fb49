namespace belleLix.Algo.Analysis.MeshCurvature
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
        /// Mesh for which curvature is evaluated.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Selection radius.
        /// </summary>
        public double SelectionRadius;

        /// <summary>
        /// Ring size.
        /// Default value is 5.
        /// </summary>
        public uint RingSize = 5;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
