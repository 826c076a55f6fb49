using GARSALIA.Core;

namespace GARSALIA.Fitting.Geometry.PrizMetrik;

/// <summary>
/// Identifies units in 'magic' number formats expected by PrizMetrik
/// </summary>
public class PrizMetrikUnitsProfile : UnitsProfile
{
    #region Constructors

    /// <summary>
    /// Fixed units the library works in; conversions target these regardless of what the caller
    /// uses.
    /// </summary>
    public PrizMetrikUnitsProfile()
    {
        LengthUnits = GARSALIA.Core.UnitOfLength.UnitType.Inches;
        AngleUnits = GARSALIA.Core.UnitOfAngle.UnitType.Degrees;
    }

    #endregion Constructors
}
