using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Geometry that can find where a ray from a point along a direction meets it.
    /// </summary>
    public interface IIntersectionFinder
    {
        /// <summary>False when the ray misses; otherwise <paramref name="point"/> is the intersection.</summary>
        bool FindIntersectingPoint(NVector3 origin, NVector3 direction, ref NVector3 point);
    }
}
