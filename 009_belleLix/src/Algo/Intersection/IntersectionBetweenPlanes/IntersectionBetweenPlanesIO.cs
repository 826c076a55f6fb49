using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Intersection.IntersectionBetweenPlanes
{
    /// <summary>
    /// Tol of 1E-32 is the default tolerance.
    /// </summary>
    public class Input
    {
        public System.Collections.Generic.IList<valradex.Data.Feature.IMFPlane> Planes;
        /// Default value = 1E-32
        public Double Tol = 1E-32;
        /// is used to know the progression and check if you want to stop the operation before the end
        public valradex.ProgressDelegate Thermo;
    }
    /// <summary>
    /// IntersectingPoint may be null, and IntersectingEdge is a multiline.
    /// </summary>
    public class Output
    {
        public valradex.Data.Line.IMMultiline IntersectingEdge;
        public System.Nullable<valradex.Point.MGPointT<Double>> IntersectingPoint;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
