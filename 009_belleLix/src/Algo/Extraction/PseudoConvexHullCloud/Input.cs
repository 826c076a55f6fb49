namespace belleLix.Algo.Extraction.PseudoConvexHullCloud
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
        /// Cloud to be convexified.
        /// </summary>
        public Cloud.IMPointCloud Cloud;

        /// <summary>
        /// Radius of alpha.
        /// </summary>
        public double AlphaRadius;

        /// <summary>
        /// Offset used to push away points of the hull.
        /// </summary>
        public double Offset;

        /// <summary>
        /// Percentage of alphaRadius.
        /// </summary>
        public double DigPercent;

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
        /// Remove empty tetrahedrons from the hull.
        /// Default value is true.
        /// </summary>
        public bool RemoveEmptyTetra = true;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
