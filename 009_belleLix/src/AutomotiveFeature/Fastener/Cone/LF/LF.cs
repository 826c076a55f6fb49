/*
 * Cone input like the LA one, but with Offset1 and Offset2 in place of R1 and R2 and an extra
 * Elevation; Output returns the computed cone and AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Fastener.Cone.LF
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFCone NominalCone;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        public double Elevation;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFCone ComputedCone;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
