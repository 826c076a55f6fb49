using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// How one edge of a perimeter is drawn, as <see cref="PerimeterToy.GetSubShapeInfo"/> works it out.
/// </summary>
public class PerimeterSubShapeInfo
{
    /// <summary>The box side the edge runs towards; the colour by axis follows it.</summary>
    public NBoxSide MajorAxis { get; init; }

    /// <summary>Set when the edge needs attention (it leaves its perimeter's plane); wins over other colours.</summary>
    public Color? QualityColor { get; init; }

    /// <summary>Opacity of the edge, 0 to 255.</summary>
    public int Alpha { get; init; }

    /// <summary>Share of the full tube radius the edge is drawn with, 0 to 1.</summary>
    public double ViewRatio { get; init; }

    /// <summary>Rings of points around the edge at stations along it, drawn for subtractive edges.</summary>
    public BasicShapeData RingsAlongMinorDims { get; init; }
}
