using GARSALIA.Core;

namespace GARSALIA.CADAlignment
{
    /// <summary>
    /// Outcome of a cloud/mesh alignment: the transform that moves the measured data onto the
    /// reference, the residual statistics, and for multi-scan alignment one transform per scan.
    /// </summary>
    public class CADAlignmentResults
    {
        public bool Success { get; set; }
        public NScalingTransform Result { get; set; }
        public List<NScalingTransform> MultiTrans { get; set; } = new List<NScalingTransform>();
        public double Rms { get; set; }
        public double Avg { get; set; }
        public double Max { get; set; }
        public int Count { get; set; }
    }
}
