namespace belleLix.Algo.Extraction.ExtractPlaneFromMesh
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;
    using System;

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
        /// Seed point.
        /// </summary>
        public valradex.Point.MGPointT<double> SeedPoint;

        /// <summary>
        /// Extraction tolerance.
        /// </summary>
        public double ExtractionTolerance;

        /// <summary>
        /// Max angle with point normal.
        /// </summary>
        public Nullable<Unit.Radian> MaxAngleWithPointNormal;

        /// <summary>
        /// Close cloud return as a result.
        /// Default value is true.
        /// </summary>
        public bool FillCloseCloud = true;
    }
}
