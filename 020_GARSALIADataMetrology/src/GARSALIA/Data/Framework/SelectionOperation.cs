namespace GARSALIA.Data.Framework;

/// <summary>
/// Represents an operation that can be performed on the selected points of a point cloud.
/// </summary>
public abstract class SelectionOperation
{
    /// <summary>
    /// Stateless root of every selection step; concrete kinds add their own fields.
    /// </summary>
    protected SelectionOperation() { }
}
