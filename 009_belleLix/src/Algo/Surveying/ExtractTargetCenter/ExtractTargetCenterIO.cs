/*
 * Holds what target center extraction uses. Input carries a point cloud, a point and a target
 * diameter defaulting to 0.14. Output carries a center point and two multilines.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Surveying.ExtractTargetCenter
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        /// <summary>
        /// This field is a value type, so it cannot be null and defaults to the struct default.
        /// </summary>
        public valradex.Point.MGPointT<Double> Point;
        /// .Type=float minimum_value=0.001 default_value=0.14
        public Double TargetDiameter = 0.140000;
    }
    public class Output
    {
        public valradex.Point.MGPointT<Double> TargetCenter;
        public valradex.Data.Line.IMMultiline FirstLine;
        public valradex.Data.Line.IMMultiline SecondLine;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
