/*
 * Enums for calipers and dimensions: which components a dimension shows, the caliper kind and
 * mode, and where dimension points sit.
 */
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using System;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

[Flags]
public enum DimensionComponent : long
{
    /// <summary>
    /// Members are single bits that combine with the | operator; values from XYPlanar (2^31) upward
    /// need the long base type, and aliases such as DeltaX reuse the bits of X, Y, Z or ThreeD, so
    /// testing one also tests its alias.
    /// </summary>
    None = 0,
    X = 1,
    Y = 2,
    Z = 4,
    XY = 8,
    XZ = 16,
    YZ = 32,
    ThreeD = 64,
    ActualDistance = 256,
    Arrow = 512,
    CompoundValue = 1024,
    Dxy = 32768,
    Dxz = 65536,
    Dyz = 131072,
    ExtensionLines = 262144,
    FullCircle = 524288,
    Invalid = 1048576,
    Leader = 2097152,
    Main = 4194304,
    NormalToBestFit = 8388608,
    PointProjectedOntoBestFitLine = 16777216,
    TextBelow = 33554432,
    TrueX = 134217728,
    XAxis = 536870912,
    XPerpAngle = 1073741824,
    XYPlanar = 2147483648,
    XZPlanar = 4294967296,
    YAxis = 17179869184,
    YPerpAngle = 34359738368,
    YZPlanar = 68719476736,
    ZAxis = 274877906944,
    ZPerpAngle = 549755813888,
    ZX = 1099511627776,
    _3DLength = ThreeD,
    ThreeDAngle = ThreeD,
    XAngle = X,
    YAngle = Y,
    ZAngle = Z,
    DistBetweenPoints = ThreeD,
    DeltaX = X,
    DeltaY = Y,
    DeltaZ = Z
}

public enum CaliperType
{
    Straight,
    Offset,
    Free,
    Center = 4,
    Edge = 8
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
    Outside
}
