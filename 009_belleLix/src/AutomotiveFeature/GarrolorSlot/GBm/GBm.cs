/*
 * Input takes a Reference wrapper, NominalRoundSlot, two offsets, H1, H2 and an optional plane
 * normal; Output returns a computed regular polygon and AdditionalOutput diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.GarrolorSlot.GBm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRegularPolygon NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        /// <summary>
        /// Nullable, so callers may omit the normal.
        /// </summary>
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        /// <summary>
        /// The output shape is shared by every garrolor-slot variant.
        /// </summary>
        public valradex.Data.Feature.IMFRegularPolygon ComputedRegularPolygon;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
