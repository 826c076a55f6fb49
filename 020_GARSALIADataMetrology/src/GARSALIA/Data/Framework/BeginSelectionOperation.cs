using GARSALIA.Core;

namespace GARSALIA.Data.Framework;

/// <summary>
/// An operation that can be performed at the beginning of the selection set for a point cloud.
/// </summary>
[Blur("BeginSelectionOperation", 0)]
public class BeginSelectionOperation(bool operateOnBoundariesOnly) : SelectionOperation, IBlurSerializable
{
    public bool OperateOnBoundariesOnly { get; } = operateOnBoundariesOnly;

    public BeginSelectionOperation(BeginSelectionOperation other) : this(other.OperateOnBoundariesOnly)
    {
    }

    /// <summary>
    /// Reads the single flag Serialize writes; the two must change together to keep saved
    /// selections loadable.
    /// </summary>
    protected BeginSelectionOperation(BlurSerializer s) : this(s.ReadBool()) { }

    public void Serialize(BlurSerializer s)
    {
        s.Write(OperateOnBoundariesOnly);
    }
}
