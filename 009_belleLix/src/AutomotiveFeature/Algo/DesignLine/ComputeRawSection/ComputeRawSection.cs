/*
 * Input takes a mesh and a progress callback; Output returns a raw section multiline.
 */
using valradex.Data.Line;
using valradex.Data.Surface;

namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeRawSection
{
    public class Input
    {
        public IMMesh TheMesh;
        public valradex.ProgressDelegate ProgressBar;
    }
    
    public class Output
    {
        public IMMultiline RawSection;
    }
}
