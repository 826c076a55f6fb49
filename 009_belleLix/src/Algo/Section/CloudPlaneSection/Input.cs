namespace belleLix.Algo.Section.CloudPlaneSection
{
    using valradex;
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Cloud to be sectioned.
        /// </summary>
        public Cloud.IMPointCloud Cloud;

        /// <summary>
        /// Vector normal to planes.
        /// </summary>
        public valradex.Math.MGVectorT<double> Normal;

        /// <summary>
        /// A point on first plan.
        /// </summary>
        public valradex.Point.MGPointT<double> PointOnTheFirstPlane;

        /// <summary>
        /// Number of parallel planes to compute.
        /// </summary>
        public uint NumberOfParallelPlanes;

        /// <summary>
        /// Distance between to consecutive sections planes.
        /// </summary>
        public double DistanceBetweenPlanes;

        /// <summary>
        /// Minimum points in order to return an opened piece of section.
        /// </summary>
        public uint MinPointsInExtractedLine;

        /// <summary>
        /// Plane thickness (half-thickness in a sense).
        /// </summary>
        public double PlaneThickness;

        /// <summary>
        /// Distance between consecutive points of section.
        /// </summary>
        public double ChainingDistance;

        /// <summary>
        /// Enable a pre-treatment to filter cloud's noise (reduce so much the number of points).
        /// </summary>
        public bool EnableNoiseReduction;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
