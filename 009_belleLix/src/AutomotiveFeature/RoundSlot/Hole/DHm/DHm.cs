/*
 * Round-slot input like DGm with an added optional NominalPlaneNormal; Output returns the computed
 * round slot and AdditionalOutput diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.RoundSlot.Hole.DHm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRoundSlot NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        /// <summary>
        /// Nullable, so leaving it unset is distinct from passing a zero vector.
        /// </summary>
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRoundSlot ComputedRoundSlot;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
