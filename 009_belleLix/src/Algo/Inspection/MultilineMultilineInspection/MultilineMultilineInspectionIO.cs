using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Inspection.MultilineMultilineInspection
{
    /// <summary>
    /// MaximumDistance of -1 is the default value; ToleranceRatio defaults to 0.005.
    /// </summary>
    public class Input
    {
        /// is used to compare to the other
        public valradex.Data.Line.IMMultiline ReferenceMultiline;
        /// is used for comparison
        public valradex.Data.Line.IMMultiline MeasureMultiline;
        /// Input Default value = true
        public bool MapOntoMeasure = true;
        /// Default value = -1
        public Double MaximumDistance = -1.000000;
        /// Default value = false
        public bool SignedOnPlane = false;
        /// Default value = false
        public bool OutputReferencePoints = false;
        /// Default value = false
        public bool OutputMeasuredPoints = false;
        /// Default value = 0.005
        public Double ToleranceRatio = 0.005000;
        /// Default value = false
        public bool IgnoreEdge = false;
        /// <summary>
        /// A value type, so it is never null; unset it is the default vector.
        /// </summary>
        public valradex.Math.MGVectorT<Double> ProjectionDirection;
        public valradex.ProgressDelegate Progress;
    }
    /// <summary>
    /// The point clouds are filled only when the matching Output flag in Input is set.
    /// </summary>
    public class Output
    {
        /// output
        public valradex.Data.Line.IMMultiline ComparisonMultiline;
        /// output
        public valradex.Data.Cloud.IMPointCloud ReferencePoints;
        /// output
        public valradex.Data.Cloud.IMPointCloud MeasuredPoints;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
