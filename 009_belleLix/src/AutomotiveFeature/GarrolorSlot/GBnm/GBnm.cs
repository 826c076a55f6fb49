/*
 * Same as the GBm input minus H1 and H2, keeping the optional NominalPlaneNormal; Output is the
 * regular-polygon result with AdditionalOutput diagnostics.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.GarrolorSlot.GBnm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRegularPolygon NominalRoundSlot;
        public double Offset1;
        public double Offset2;
        /// <summary>
        /// Stays null when no normal is supplied.
        /// </summary>
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRegularPolygon ComputedRegularPolygon;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
