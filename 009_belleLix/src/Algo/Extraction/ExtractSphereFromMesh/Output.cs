namespace belleLix.Algo.Extraction.ExtractSphereFromMesh
{
    using valradex.Data;
    using Cloud = valradex.Data.Cloud;
    using Feature = valradex.Data.Feature;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Sphere fitting from mesh.
        /// </summary>
        public Feature.IMFSphere Sphere;

        /// <summary>
        /// Distance worst point.
        /// </summary>
        public double DistanceWorstPoint;

        /// <summary>
        /// Standard deviation.
        /// </summary>
        public double StandardDeviation;

        /// <summary>
        /// Extracted cloud.
        /// </summary>
        public Cloud.IMPointCloud ExtractedCloud;
    }
}
