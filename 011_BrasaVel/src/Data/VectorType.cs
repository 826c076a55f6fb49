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
        // The script validator's and the automation helper's names: a general vector is an
        // NVector, a normalized one a UnitVector.
        Normalized = UnitVector,
        NormalVector = NVector,
        XYZ = NVector
    }
}
