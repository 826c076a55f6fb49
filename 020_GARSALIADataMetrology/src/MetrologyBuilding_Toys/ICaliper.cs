using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using System;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

/// <summary>
/// Flags can be combined, so each value must be a distinct power of two.
/// </summary>
[Flags]
public enum DimensionComponent
{
    None = 0,
    X = 1,
    Y = 2,
    Z = 4,
    XY = 8,
    XZ = 16,
    YZ = 32,
    ThreeD = 64,
}

public enum CaliperType
{
    Straight,
    Offset,
    Free,
}

public enum CaliperMode
{
    Auto,
    Inside,
    Outside,
}

public enum DimensionPointPlacement
{
    Centered,
    Inside,
    Outside,
    Edges
}
