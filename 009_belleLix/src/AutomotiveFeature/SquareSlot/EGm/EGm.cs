/*
 * Input takes a Reference wrapper, a nominal square slot, two offsets and H1 and H2; Output
 * returns the computed square slot and AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.SquareSlot.EGm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFSquareSlot NominalSquareSlot;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFSquareSlot ComputedSquareSlot;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
