using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

/// <summary>
///     A viewpoint represents the position in space and view direction for rendering a scene from a particular viewpoint.
/// </summary>
[Blur("ViewPoint", 0)]
public class ViewPoint : MetrologyBuildingToy
{
    /// <summary>
    /// Adds nothing over the base type; it exists so the view point has its own saved type name.
    /// </summary>
    public ViewPoint()
    {
    }

    protected ViewPoint(BlurSerializer s) : base(s)
    {
    }
}
