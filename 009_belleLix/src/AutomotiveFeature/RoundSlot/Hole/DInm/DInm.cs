/*
 * Field for field the same as DHnm: Reference, a nominal round slot, two offsets and an optional
 * plane normal, with no H1 or H2; Output is the round slot with diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole.DInm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRoundSlot NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRoundSlot ComputedRoundSlot;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
