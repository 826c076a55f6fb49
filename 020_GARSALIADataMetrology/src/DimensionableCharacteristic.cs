using GARSALIA.Core;
using GARSALIA.Data.Metrology.Dimensions;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// IsInTolerance is null when no tolerance verdict is available, as distinct from false for out of
/// tolerance.
/// </summary>
public abstract class DimensionableCharacteristic(DimensionableCharacteristicID id, string primaryDisplayValue, string secondaryDisplayValue, bool? isInTolerance = null)
{
    public DimensionableCharacteristicID ID { get; } = id;

    /// <summary>
    /// Relative coordinate frame that the entity is defined in.
    ///
    /// An arc centered on the Origin with its scaled Z axis pointed
    /// toward the End of the arc (and the rest of the arc on the X/Y plane)
    /// would be created if the Frame's Matrix was the exact same as a new arc on the XY plane (i.e.; identity)
    /// </summary>
    public NTransform Frame { get; protected init; }

    public string PrimaryDisplayValue { get; } = primaryDisplayValue;
    public string SecondaryDisplayValue { get; } = secondaryDisplayValue;

    /// <summary>
    /// Null means unknown; callers must handle three states, not just true and false.
    /// </summary>
    public bool? IsInTolerance { get; } = isInTolerance;
}

public partial class DimensionableCharacteristicLength : DimensionableCharacteristic
{
    public NVector3 PtA { get; }
    public NVector3 PtB { get; }
    public NVector3 InitialLabelPositionInDimensionFrame { get; }

    public DimensionableCharacteristicLength(DimensionableCharacteristicID id, string primaryDisplayValue,
        string secondaryDisplayValue, bool? isInTolerance, NVector3 ptA, NVector3 ptB,
        NVector3 initialLabelPositionInDimensionFrame, NTransform frame)
        : base(id, primaryDisplayValue, secondaryDisplayValue, isInTolerance)
    {
        this.PtA = ptA;
        this.PtB = ptB;
        this.InitialLabelPositionInDimensionFrame=initialLabelPositionInDimensionFrame;
        Frame=frame;
    }

    /// <summary>
    /// Builds the frame from the two points and a normal through CreateFrame, then defers to the
    /// frame overload so both paths set the same properties.
    /// </summary>
    public DimensionableCharacteristicLength(DimensionableCharacteristicID id, string primaryDisplayValue,
        string secondaryDisplayValue, bool? isInTolerance, NVector3 ptA, NVector3 ptB,
        NVector3 initialLabelPositionInDimensionFrame, NVector3 dimensionNormal)
        : this(id, primaryDisplayValue, secondaryDisplayValue, isInTolerance, ptA, ptB, initialLabelPositionInDimensionFrame, CreateFrame(ptA, ptB, dimensionNormal))
    {
    }
}

public class DimensionableCharacteristicAngle : DimensionableCharacteristic
{
    /// <summary>
    /// Radius is the only settable member here, so the arc radius can change after construction
    /// while the angles stay fixed.
    /// </summary>
    public double Radius { get; set; }
    public double StartAngle { get; }
    public double EndAngle { get; }
    public DimensionArc DimensionArc { get; }

    public DimensionableCharacteristicAngle(DimensionableCharacteristicID id, string primaryDisplay,
        string secondaryDisplay, bool? isInTolerance, NTransform frame, double radius, double startAngle,
        double endAngle, DimensionArc dimensionArc)
        : base(id, primaryDisplay, secondaryDisplay, isInTolerance)
    {
        Frame = frame;
        Radius = radius;
        StartAngle=startAngle;
        EndAngle=endAngle;
        DimensionArc=dimensionArc;
    }
}
