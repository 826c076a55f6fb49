/*
 * Input takes a raw section multiline, a radius and a progress callback; Output returns the
 * contour multiline.
 */
using valradex.Data.Line;
using belleLix.AutomotiveFeature.Data.DesignLine;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ClipSection
{
    public class Input
    {
        public IMMultiline RawSection;
        public double Radius;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
        public IMMultiline Contour;
    }
}
