/*
 * Sphere counterpart of the cylinder inputs: a Reference wrapper, a nominal sphere, two offsets
 * and H1 and H2 go in; the computed sphere and AdditionalOutput diagnostics come out.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Fastener.Sphere.LC
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFSphere NominalSphere;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFSphere ComputedSphere;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
