/*
 * Same cylinder input as LB with one more field, Elevation; Output again pairs the computed
 * cylinder with AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Fastener.Cylinder.LG
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFCylinder NominalCylinder;
        public double Offset1;
        public double Offset2;
        public double H1;
        public double H2;
        /// <summary>
        /// A plain double, so it reads 0 unless the caller sets it.
        /// </summary>
        public double Elevation;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFCylinder ComputedCylinder;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
