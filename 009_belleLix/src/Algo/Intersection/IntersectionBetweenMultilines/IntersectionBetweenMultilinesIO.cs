#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionBetweenMultilines
{
    /// <summary>
    /// Accuracy has no default, so unset it is 0.
    /// </summary>
    public class Input
    {
        /// the list may contain the same IMMultiline multiple time. Thanks to this the algorithm is more efficient. But it will not consider self_intersection by default.
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Lines;
        /// to distinguish different intersection points.
        public double Accuracy;
        /// Default value = true
        public bool ComputeAutoIntersection = true;
        public valradex.ProgressDelegate ProgressBar;
    }
    /// <summary>
    /// The intersection points found.
    /// </summary>
    public class Output
    {
        public valradex.Point.MGPointT<double>[] Intersections;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
