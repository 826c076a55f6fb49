using GARSALIA.Core;

namespace GARSALIA.Data.Framework;

/// <summary>
/// Represents an inversion operation on the selection set for a point cloud.
/// </summary>
[Blur("SelectionInversion", 0)]
public class SelectionInversion : ViewBasedSelectionOperation
{
    /// <summary>
    /// No data beyond the view flag; serialization is inherited from the base.
    /// </summary>
    public SelectionInversion(bool showingBoundariesOnly) : base(showingBoundariesOnly) { }

    protected SelectionInversion(BlurSerializer s) : base(s) { }
}
