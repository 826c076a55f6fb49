/*
 * Four classes from Fine to VeryCoarse, with Fine as 0 and the default, serialized through Blur at
 * schema version 0.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

[Blur("LengthAndAngleToleranceClass", schemaVersion: 0)]
public enum LengthAndAngleToleranceClass
{
    Fine,
    Medium,
    Coarse,
    VeryCoarse
}
