namespace belleLix.Algo.Analysis.VolumeFromElevation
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
        /// Direction 
        /// Default value is (0,0,1).
        /// </summary>
        public valradex.Math.MGVectorT<double> Direction = new valradex.Math.MGVectorT<double>(0, 0, 1);

        /// <summary>
        /// Mesh from which the volumes are computed.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Array of elevations.
        /// </summary>
        public double[] Elevations;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
