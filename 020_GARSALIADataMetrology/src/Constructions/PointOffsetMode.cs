/*
 * Lists the ways a point offset can be applied, reversed, overridden, skipped or fitted.
 */
namespace GARSALIA.Data.Metrology.Constructions;

public enum PointOffsetMode
{ 
    PointOffset,
    ReversePointOffset,
    PointOffsetOverride,
    NoOffset,
    BestFit
}
