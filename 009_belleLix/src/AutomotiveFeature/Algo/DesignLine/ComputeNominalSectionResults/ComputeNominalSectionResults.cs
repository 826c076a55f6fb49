/*
 * Same settings as the measured-section results input plus two border points; SamplingDistance
 * again starts at 0.02 and the nullable tuning values start unset.
 */
using valradex.Data.Line;
using valradex.Point;
using belleLix.AutomotiveFeature.Data.DesignLine;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults
{
    public class Input
    {
        public IMMultiline ClippedSection;
        public MGPointT<double> BorderPoint1;
        public MGPointT<double> BorderPoint2;
        public double SamplingDistance = 0.02;
        public double? MaxDeviation;
        public double? SmoothingParameter;
        public bool SmoothCurvatureResults;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
    }
}
