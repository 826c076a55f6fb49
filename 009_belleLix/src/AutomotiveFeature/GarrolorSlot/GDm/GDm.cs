/*
 * Field for field the same Input and Output as GBm: Reference, NominalRoundSlot, two offsets, H1,
 * H2 and an optional plane normal in; a regular polygon and diagnostics out.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.GarrolorSlot.GDm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRegularPolygon NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRegularPolygon ComputedRegularPolygon;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
