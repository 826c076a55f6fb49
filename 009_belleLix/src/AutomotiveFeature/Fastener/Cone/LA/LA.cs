/*
 * Input takes a Reference wrapper, a nominal cone and the R1, R2, H1 and H2 values, with no
 * offsets; Output returns the computed cone and AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Fastener.Cone.LA
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFCone NominalCone;
        public double R1;
        public double R2;
        public double H1;
        public double H2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFCone ComputedCone;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
