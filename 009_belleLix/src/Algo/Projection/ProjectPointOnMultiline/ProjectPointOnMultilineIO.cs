/*
 * Holds what projecting a point onto a single multiline uses. Input carries the point, the
 * multiline, an optional direction, screen normal and aperture, and two flags starting false.
 * Output carries the projected point, a squared distance and a segment index.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Projection.ProjectPointOnMultiline
{
    public class Input
    {
        public valradex.Point.MGPointT<Double> Point;
        public valradex.Data.Line.IMMultiline Multiline;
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
        /// This value is a squared length; for example, an offset of 0.5 is stored as 0.25.
        /// </summary>
        public Double SquaredDistance;
        public uint IndexClosestSegment;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
