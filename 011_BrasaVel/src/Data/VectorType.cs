using GARSALIA.Core;
using GARSALIA.Geometry;

namespace BrasaVel.Data
{
    /// <summary>
    /// Selects a general vector or a unit vector.
    /// </summary>
    public enum VectorType
    {
        NVector,
        UnitVector,
        Normalized,
        NormalVector,
        XYZ
    }
}
