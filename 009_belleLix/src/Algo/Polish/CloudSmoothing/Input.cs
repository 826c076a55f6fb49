namespace belleLix.Algo.Polish.CloudSmoothing
{
    using valradex;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Number of iterations for the smoothing algorithm.
        /// Default value is 1u.
        /// </summary>
        public uint Iterations = 1;

        /// <summary>
        /// Size of neighborhood for the smoothing algorithn.
        /// Default value is 32u.
        /// </summary>
        public uint NeighborhoodSize = 32;

        /// <summary>
        /// Limit angle with normals.
        /// Default value is -1.0.
        /// </summary>
        public double LimitAngleNormals = -1.0;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
