namespace belleLix.Algo.Section.MeshPlaneSection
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
        /// Mesh to be sectioned.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// Vector normal to planes.
        /// </summary>
        public valradex.Math.MGVectorT<double> Normal;

        /// <summary>
        /// A point on first plan.
        /// </summary>
        public valradex.Point.MGPointT<double> PointOnTheFirstPlane;

        /// <summary>
        /// Default value is -1.
        /// </summary>
        public int NumberOfParallelPlanes = -1;

        /// <summary>
        /// Distance between to consecutive sections planes.
        /// </summary>
        public double DistanceBetweenPlanes;

        /// <summary>
        /// Distance between to consecutive sections path.
        /// </summary>
        public double OffsetDistance;

        /// <summary>
        /// Minimum points in order to return an opened piece of section.
        /// </summary>
        public uint MinPointsInExtractedLine;

        /// <summary>
        /// Mode for chaining.
        /// </summary>
        public ChainingMode Mode;

        /// <summary>
        /// Absolute accuracy.
        /// Default value is 0.00001.
        /// </summary>
        public double AbsoluteAccuracy = 0.00001;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
