/*
 * Field for field the same as DHm: Reference, a nominal round slot, two offsets, H1, H2 and an
 * optional plane normal; Output is the computed round slot with diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole.DIm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRoundSlot NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRoundSlot ComputedRoundSlot;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
