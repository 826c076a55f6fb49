namespace belleLix.Algo.Extraction.ExtractMultilineContour
{
    using valradex.Data.Line;
    using valradex;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Multilines.
        /// </summary>
        public IList<IMMultiline> Multilines;

        /// <summary>
        /// Contour type.
        /// </summary>
        public ContourType Type;

        /// <summary>
        /// If ConTypevisible direction.
        /// </summary>
        public Nullable<valradex.Math.MGVectorT<double>> Direction;

        /// <summary>
        /// Point on a plane.
        /// </summary>
        public Nullable<valradex.Point.MGPointT<double>> PointOnPlane;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate ProgressBar;
    }
}
