/*
 * Input takes a clipped section, a reference point, an angle threshold that defaults to 0.4 and a
 * guard distance; Output returns the filtered section multiline.
 */
using valradex.Data.Line;
using valradex.Point;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.FilterSharpSides
{
    public class Input
    {
        public IMMultiline ClippedSection;
        public MGPointT<double> RefPoint;
        public double CosAngleThreshold = 0.4;
        public double GuardDistance;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
        public IMMultiline FilteredSection;
    }
}
