using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something that can be expressed as a ray (origin and direction).
    /// </summary>
    public interface IRay
    {
        Ray GetRay();
    }
}
