/*
 * Shared data for the design-line algorithms: the per-section result record and logging options
 * that repeat the DebugMode, LogInFile, OutputDirectory and LogOnConsole fields of
 * GlobalParameters without deriving from it.
 */
using valradex.Math;

using valradex.Point;
using valradex.Data.Surface;
using valradex.Data.Line;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Data.DesignLine
{
    public class SectionPosition
    {
      
    }

    public class SectionResults
    {
        public IMMultiline Fitted;
        public IMMultiline DisplayCurvatures;
        public double[] LocalCurvatures;
        public MGVectorT<double>[] Normals;
        /// <summary>
        /// Sampling, smoothing and deviation values are plain doubles here, while the
        /// section-results inputs take the smoothing and deviation settings as nullable.
        /// </summary>
        public double SamplingDistance;
        public double SmoothingParameter;
        public double MaximumDeviation;
        public bool HasArcSegment;
        public MGPointT<double> MaxPoint;
        public MGPointT<double> VirtPoint;
        public MGPointT<double> ProjPoint;
        public double Angle;
        public double VirtRadius;
        public double MaxRadius;
        public double ArcLength;
        public double ChordLength;
        public double Height;
        public double DLM; /// Distance Line Maxi
    }

    public class DesignLineParameters
    {
        public bool DebugMode;
        public bool LogInFile;
        public string OutputDirectory;
        public bool LogOnConsole = true;
    }

}
