/*
 * A public-field holder with the same UInt16 and four Double fields, in the same order, as
 * TMC_SetGeoPpm_arg.
 */
using System;

namespace GeoComClient
{
    internal class TMC_GetGeoPpm_res
    {

        public System.UInt16 unGeomUseAutomatic;
        public System.Double dScaleFactorCentralMeridian;
        public System.Double dOffsetCentralMeridian;
        public System.Double dHeightReductionPPM;
        public System.Double dIndividualPPM;
    }
}
