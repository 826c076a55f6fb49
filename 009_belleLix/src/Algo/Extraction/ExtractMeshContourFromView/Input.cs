namespace belleLix.Algo.Extraction.ExtractMeshContourFromView
{
    using valradex.Data;
    using Surface = valradex.Data.Surface;
    using valradex;
    using Unit;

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
        /// View direction.
        /// </summary>
        public valradex.Math.MGVectorT<double> ViewDirection;

        /// <summary>
        /// Draft angle.
        /// Default value is 0.
        /// </summary>
        public Radian DraftAngle = Radian.FromDegree(0);

        /// <summary>
        /// Computation type.
        /// </summary>
        public ResultType ComputationType;

        /// <summary>
        /// Minimum number of points.
        /// </summary>
        public uint MinClosedLine;

        /// <summary>
        /// Minimum number of points.
        /// </summary>
        public uint MinUnclosedLine;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
