/*
 * Flags and an instrument that control how parsed import rows become toys or measurements.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Import
{
    public class ImportTargetOptions
    {
        public bool ImportAsMeasurements;
        public bool ReverseDirections;
        public Instrument MeasurementInstrument;
    }
}
