/*
 * Input for placing sections along a guide multiline; apart from GuideLine and ProgressBar every
 * option is nullable, so each may be left unset independently.
 */
using valradex.Data.Line;
using valradex.Math;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions
{
    public class Input
    {
        public IMMultiline GuideLine;
        public MGVectorT<double>? EvaluationAxis;
        public double? DistanceBetweenSections;
        public uint? NumberOfSections;
        public double? StartingOffset;
        public double? EndingOffset;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
    }
}
