namespace belleLix.Algo.Extraction.ExtractSphereFromMesh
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
        /// Seeds points.
        /// </summary>
        public valradex.Point.MGPointT<double>[] SeedPoints;

        /// <summary>
        /// Tolerance.
        /// </summary>
        public double Tolerance;

        /// <summary>
        /// Output selected triangles.
        /// </summary>
        public bool OutputSelectedTriangles;

        /// <summary>
        /// Output extracted cloud.
        /// </summary>
        public bool OutputExtractedCloud;

        /// <summary>
        /// Impose Center.
        /// </summary>
        public Nullable<valradex.Point.MGPointT<double>> ImposedCenter;

        /// <summary>
        /// Impose radius.
        /// </summary>
        public Nullable<double> ImposedRadius;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
