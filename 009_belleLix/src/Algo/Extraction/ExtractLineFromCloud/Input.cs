namespace belleLix.Algo.Extraction.ExtractLineFromCloud
{
    using valradex;
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using valradex.Math;
    using valradex.Point;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Input cloud.
        /// </summary>
        public Cloud.IMPointCloud Cloud;

        /// <summary>
        /// PseudoCylindre center.
        /// </summary>
        public MGPointT<double> SeedPoint;

        /// <summary>
        /// Extraction thickness.
        /// </summary>
        public double LineThickness;

        /// <summary>
        /// Forced point.
        /// </summary>
        public Nullable<MGPointT<double>> ForcedPoint;

        /// <summary>
        /// Forced direction.
        /// </summary>
        public Nullable<MGVectorT<double>> ForcedDirection;

        /// <summary>
        /// Cylinder diameter.
        /// Default value is 0.05.
        /// </summary>
        public double CylinderDiameter = 0.05;

        /// <summary>
        /// Cylinder length.
        /// Default value is 0.1.
        /// </summary>
        public double CylinderLength = 0.1;
    }
}
