using GARSALIA.Core;

namespace GARSALIA.Data.Framework;

/// <summary>
/// Represents an operation performed on selected points of a point cloud for a view.
/// </summary>
[Blur("ViewBasedSelectionOperation", 0)]
public abstract class ViewBasedSelectionOperation : SelectionOperation, IBlurSerializable
{
    public bool ShowingBoundariesOnly { get; }

    protected ViewBasedSelectionOperation(bool showingBoundariesOnly)
    {
        ShowingBoundariesOnly = showingBoundariesOnly;
    }

    protected ViewBasedSelectionOperation(ViewBasedSelectionOperation other)
        : this(other.ShowingBoundariesOnly)
    {
    }

    /// <summary>
    /// Reads the flag first, matching Serialize; derived readers continue from the byte after it.
    /// </summary>
    protected ViewBasedSelectionOperation(BlurSerializer s)
        : this(s.ReadBool())
    {
    }

    /// <summary>
    /// Overrides must call this first so the flag stays ahead of their own fields.
    /// </summary>
    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(ShowingBoundariesOnly);
    }
}
