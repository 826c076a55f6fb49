/*
 * DHm input without H1 and H2, still taking the optional plane normal; Output returns the computed
 * round slot and AdditionalOutput diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole.DHnm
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
