/*
 * Holds a pair of offsets, one planar and one radial, in a value type, keeps a read-only class for
 * offsets stored in older saved data, and adapts toys that own surface-offset settings to one
 * interface. The adapter reaches the settings through a delegate on every get and set, so it works
 * on whatever settings object the toy returns at that moment.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

public struct TargetOffsets
{
    public double Offset { get; set; }
    public double OffsetRadial { get; set; }

    public TargetOffsets(double offsetForBoth)
    {
        Offset = offsetForBoth;
        OffsetRadial = offsetForBoth;
    }
    public TargetOffsets(double planar, double radial)
    {
        Offset = planar;
        OffsetRadial = radial;
    }

    /// <summary>
    /// Both offsets scale together, e.g. (2, 3) scaled by 0.5 becomes (1, 1.5); as a struct, only
    /// the instance the call is made on changes, so a copy returned by a property leaves the stored
    /// value as it was.
    /// </summary>
    public void Scale(double s)
    {
        Offset *= s;
        OffsetRadial *= s;
    }

    public override string ToString()
    {
        return $"TargetOffset: {Offset}, Radial {OffsetRadial}";
    }
}

[Blur("TargetOffsets", 0)] // This might go away depending on how things are sorted out with surface tolerancing
[Obsolete]
public class TargetOffsetsObsoleted : IBlurSerializable
{
    protected TargetOffsetsObsoleted(BlurSerializer s)
    {
        Offset = s.ReadDouble();
        OffsetRadial = s.ReadDouble();
    }
    public double Offset { get; set; }
    public double OffsetRadial { get; set; }

    /// <summary>
    /// Only reading is supported; writing throws, so this type cannot be saved again.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        throw new System.InvalidOperationException();
    }
}


public class SurfaceOffsetAdapter<IToy> : ISurfaceOffsetAdapter where IToy : Toy
{
    private readonly IToy _toy;
    private readonly Func<IToy, ISurfaceOffset> _getSurfaceOffset;

    public Toy Toy => _toy;

    public double SurfaceOffset
    {
        get => _getSurfaceOffset.Invoke(_toy).SurfaceOffset;
        set => _getSurfaceOffset.Invoke(_toy).SurfaceOffset = value;
    }

    internal SurfaceOffsetAdapter(IToy toy, Func<IToy, ISurfaceOffset> getSurfaceOffset)
    {
        _toy = toy;
        _getSurfaceOffset = getSurfaceOffset;
    }

    public static ISurfaceOffsetAdapter ComparisonSurfaceOffsetAdapter(ComparisonToy comparisonToy)
    {
        return new SurfaceOffsetAdapter<ComparisonToy>(comparisonToy, comparison => comparison.Settings);
    }

    public static ISurfaceOffsetAdapter CloudToCadOrMeshSurfaceOffsetAdapter(Alignment alignment)
    {
        // The behavior is checked once here and cast again in the delegate on each access.
        if (alignment.Behavior is not AlignmentCloudToCADOrMesh)
            throw new InvalidOperationException();
        return new SurfaceOffsetAdapter<Alignment>(alignment,
            align => ((AlignmentCloudToCADOrMesh)align.Behavior).TypedSettings);
    }
}
