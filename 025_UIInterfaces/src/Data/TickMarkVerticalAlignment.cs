/*
 * Two small enums: vertical placement of tick marks and the source of a scale.
 */
namespace UI.Interfaces.Data;

public enum TickMarkVerticalAlignment
{
    Top,
    Bottom
}

public enum ScaleMethod
{
    Manual,
    From_CTE,
    From_Scale_Bar
}
