namespace belleLix.Algo.Extraction.ExtractMeshClosestContour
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
        /// Initial point.
        /// </summary>
        public valradex.Point.MGPointT<double> Point;

        /// <summary>
        /// Optional direction.
        /// </summary>
        public Nullable<valradex.Math.MGVectorT<double>> Direction;

        /// <summary>
        /// Optional aperture.
        /// </summary>
        public Nullable<double> Aperture;
    }
}
