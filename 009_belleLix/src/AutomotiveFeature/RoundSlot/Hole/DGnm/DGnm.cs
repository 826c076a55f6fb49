/*
 * DGm input without H1 and H2; Output is the same computed round slot with AdditionalOutput
 * diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRoundSlot NominalRoundSlot;
        public double Offset1;
        public double Offset2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRoundSlot ComputedRoundSlot;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
