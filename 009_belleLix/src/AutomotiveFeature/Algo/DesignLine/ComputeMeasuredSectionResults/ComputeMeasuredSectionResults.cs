/*
 * Input for deriving results from one clipped section multiline, with sampling, deviation and
 * smoothing settings and a progress callback.
 */
using valradex.Data.Line;
using valradex.Point;
using belleLix.AutomotiveFeature.Data.DesignLine;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults
{
    public class Input
    {
        public IMMultiline ClippedSection;
        public double SamplingDistance = 0.02;
        /// <summary>
        /// Nullable, so leaving it unset differs from zero.
        /// </summary>
        public double? MaxDeviation;
        public double? SmoothingParameter;
        public bool SmoothCurvatureResults;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
    }
}
