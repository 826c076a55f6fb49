/*
 * Input pairs a clipped nominal section and a clipped measured section multiline with a progress
 * callback.
 */
using valradex.Data.Line;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition
{
    public class Input
    {
        public IMMultiline ClippedNominalSection;
        public IMMultiline ClippedMeasuredSection;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
    }
}
