/*
 * The three classes H, K and L, serialized through Blur at schema version 0.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

[Blur("FormAndPositionToleranceClass", schemaVersion: 0)]
public enum FormAndPositionToleranceClass
{
    H,
    K,
    L,
}
