/*
 * Converts an NVector3 into a PrizMetrik GeoPoint by copying its x, y and z in order.
 */
using PrizMetrik.Geometry;

namespace GARSALIA.Fitting.Geometry.PrizMetrik
{
    internal static class PrizMetrikExtensionMethods
    {
        /// <summary>
        /// Extension block: any NVector3 value can call GetGeoPoint() as if it were its own method.
        /// </summary>
        extension(GARSALIA.Core.NVector3 vec)
        {
            public GeoPoint GetGeoPoint()
            {
                return new GeoPoint(vec.x, vec.y, vec.z);
            }
        }
    }
}
