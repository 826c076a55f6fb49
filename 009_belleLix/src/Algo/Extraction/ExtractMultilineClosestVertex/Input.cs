namespace belleLix.Algo.Extraction.ExtractMultilineClosestVertex
{
    using valradex;
    using valradex.Data;
    using Line = valradex.Data.Line;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Multiline
        /// </summary>
        public Line.IMMultiline Multiline;

        /// <summary>
        /// Point on a plane.
        /// </summary>
        public valradex.Point.MGPointT<double> BasePoint;

        /// <summary>
        /// Plane vector.
        /// </summary>
        public valradex.Math.MGVectorT<double> PlaneVector;

        /// <summary>
        /// Optional aperture.
        /// </summary>
        public Nullable<double> Aperture;
    }
}
