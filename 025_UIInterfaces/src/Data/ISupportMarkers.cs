/*
 * A selected component that also reports a picked point and that point's normal.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    public interface ISupportMarkers : IComponentSelection, ISelectedItem
    {
        NVector3 SelectedPoint { get; }
        NVector3 SelectedPointNormal { get; }
    }
}
