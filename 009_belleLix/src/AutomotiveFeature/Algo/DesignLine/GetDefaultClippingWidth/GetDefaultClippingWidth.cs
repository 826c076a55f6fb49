/*
 * Input takes a raw section, two border points and a progress callback; Output returns a single
 * width as a double.
 */
using valradex.Data.Line;
using valradex.Point;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.GetDefaultClippingWidth
{
    public class Input
    {
        public IMMultiline RawSection;
        public MGPointT<double> BorderPoint1;
        public MGPointT<double> BorderPoint2;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
        public double Width;
    }
}
