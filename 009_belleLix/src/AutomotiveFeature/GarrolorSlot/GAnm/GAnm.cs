/*
 * Same as the GAm input without H1 and H2; the Output shape is identical, a computed regular
 * polygon with AdditionalOutput diagnostics.
 */
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.GarrolorSlot.GAnm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFRegularPolygon NominalRegularPolygon;
        public double Offset1;
        public double Offset2;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFRegularPolygon ComputedRegularPolygon;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
