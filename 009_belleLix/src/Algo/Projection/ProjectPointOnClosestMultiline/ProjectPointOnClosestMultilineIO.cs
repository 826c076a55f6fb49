/*
 * Holds what projecting a point onto the nearest of several multilines uses. Input carries the
 * point, the multiline list, optional direction, screen normal and aperture, and two flags that
 * start false. Output carries the point, a squared distance and two unsigned indices.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectPointOnClosestMultiline
{
    public class Input
    {
        public valradex.Point.MGPointT<Double> Point;
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Multilines; // Input
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> Direction;
        /// Default value = false
        public bool SignedDirection = false;
        /// Default value = false
        public bool OnlyIntersection = false;
        /// nullable
        public System.Nullable<valradex.Math.MGVectorT<Double>> ScreenNormal;
        /// nullable
        public System.Nullable<Double> Aperture;
    }
    public class Output
    {
        public valradex.Point.MGPointT<Double> ProjectedPoint;
        /// <summary>
        /// This value is stored squared, so a distance of 3 appears here as 9.
        /// </summary>
        public Double SquaredDistance;
        public uint IndexClosestSegment;
        /// <summary>
        /// This index is unsigned, so it is 0 when nothing assigns it.
        /// </summary>
        public uint IndexClosestMultiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
