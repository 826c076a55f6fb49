namespace belleLix.Algo.Extraction.ExtractPlaneFromCloud
{
    using valradex;
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Cloud.
        /// </summary>
        public Cloud.IMPointCloud Cloud;

        /// <summary>
        /// Array of seed points.
        /// </summary>
        public valradex.Point.MGPointT<double>[] SeedPoints;

        /// <summary>
        /// Extraction tolerance.
        /// </summary>
        public double ExtractionTolerance;

        /// <summary>
        /// Fill far cloud in results.
        /// </summary>
        public bool FillFarCloud;

        /// <summary>
        /// Forced point.
        /// </summary>
        public Nullable<valradex.Point.MGPointT<double>> ForcedPoint;

        /// <summary>
        /// Forced normal.
        /// </summary>
        public Nullable<valradex.Math.MGVectorT<double>> ForcedNormal;

        /// <summary>
        /// Max angle with point normal.
        /// </summary>
        public Nullable<Unit.Radian> MaxAngleWithPointNormal;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate TheThermometer;

        /// <summary>
        ///  Close cloud return as a result.
        ///  Default value is true.
        /// </summary>
        public bool FillCloseCloud = true;

        /// <summary>
        /// Color cloud in inspection: green for far points, red for close ones.
        /// Default value is true.
        /// </summary>
        public bool ColorCloudWithInspection = true;

        /// <summary>
        /// Use old version.
        /// </summary>
        public bool UseOldVersion;
    }
}
