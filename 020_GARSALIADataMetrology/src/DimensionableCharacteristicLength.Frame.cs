using GARSALIA.Core;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace GARSALIA.Data.Metrology;

public partial class DimensionableCharacteristicLength
{
    /// <summary>
    /// Frame at ptA with X towards ptB and Z along the dimension normal made square to X (any square axis when the
    /// normal is missing or along the line).
    /// </summary>
    private static NTransform CreateFrame(NVector3 ptA, NVector3 ptB, NVector3 dimensionNormal)
    {
        NVector3 x = ptB - ptA;
        if (x.Length() < 1e-12)
            return new NTransform(ptA);
        x = x.Normalize();
        NVector3 z = dimensionNormal.IsValid() ? dimensionNormal - x * dimensionNormal.Dot(x) : NVector3.Invalid;
        if (!z.IsValid() || z.Length() < 1e-9)
            z = x.Cross(LinearDimensionFeatureToy.DetermineArbitraryClockVector(x));
        return new NTransform(ptA, z.Normalize(), x);
    }
}
