/*
 * Field for field the same as GBnm: Reference, NominalRoundSlot, two offsets and an optional plane
 * normal in, with no H1 or H2; a regular polygon and diagnostics out.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.GarrolorSlot.GDnm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRegularPolygon NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRegularPolygon ComputedRegularPolygon;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
