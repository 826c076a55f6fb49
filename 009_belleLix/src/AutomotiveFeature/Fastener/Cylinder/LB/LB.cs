/*
 * Input takes a Reference wrapper, a nominal cylinder, two offsets and the H1 and H2 values;
 * Output returns the computed cylinder with AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Fastener.Cylinder.LB
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFCylinder NominalCylinder;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFCylinder ComputedCylinder;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
