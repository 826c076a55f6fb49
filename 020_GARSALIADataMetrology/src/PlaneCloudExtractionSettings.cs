/*
 * A cloud extraction settings type for planes with no fields of its own; every constructor defers
 * to the base, so copying and deserializing add no data.
 */
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
    [Blur("PlaneCloudExtractionSettings", 0)]
    public class PlaneCloudExtractionSettings : GeometryConstructionCloudExtractionSettings
    {
        public PlaneCloudExtractionSettings()
        {

        }

        public PlaneCloudExtractionSettings(PlaneCloudExtractionSettings other) : base(other)
        {
        }

        protected PlaneCloudExtractionSettings(BlurSerializer s) : base(s)
        {
        }
    }
}
