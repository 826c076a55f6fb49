/*
 * Holds what a multiline contour offset uses. Input bundles the contour, a side point, an offset
 * distance, a view direction, a PointSide choice defaulting to SameSide, a relative accuracy
 * defaulting to 0.3 and a progress delegate. Output holds the resulting multiline.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.MultilineContourOffset
{
    public class Input
    {
        public valradex.Data.Line.IMMultiline Contour;
        /// <summary>
        /// Nullable&lt;&gt; is applied to this point type in other files, so it is a value type:
        /// unset, it holds its default and never null.
        /// </summary>
        public valradex.Point.MGPointT<Double> SidePt;
        public Double DistOffset;
        public valradex.Math.MGVectorT<Double> ViewDirection;
        /// Default value = PointSide.SameSide
        public PointSide GoodSide = PointSide.SameSide;
        /// Default value = 0.3
        public Double RelativeAccuracy = 0.300000;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Line.IMMultiline OffsetLine;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
