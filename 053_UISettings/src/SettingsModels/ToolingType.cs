/*
 * Describes a tooling choice that carries a radial and a planar offset and can write and read them
 * with the serializer. The abstract base stores both offsets and lets each subclass decide whether
 * an offset applies, in which case the getter reports 0.0, and whether setting one offset also
 * sets the other. NoneToolingType applies neither offset and links the two, while
 * PinNestToolingType keeps both independent and adds a localized name and icon resource names.
 */
using GARSALIA.Core;
using UI.Settings.Base;
using UI.Localization;
using BlurSerializer = GARSALIA.Core.BlurSerializer;

namespace UI.Settings.SettingsModels;

[Blur("ToolingType")]
public abstract class ToolingType : SettingsViewModelBase, IHaveRadialAndPlanarOffsets, IBlurSerializable
{
    public abstract string Name { get; }
    public abstract string ToolingIconResName { get; }
    public abstract string AddToolingIconResName { get; }

    /// <summary>
    /// Writes the stored fields rather than the properties, radial first, matching the read order
    /// in the protected constructor below.
    /// </summary>
    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(_radialOffset);
        s.Write(_planarOffset);
    }
    protected ToolingType(BlurSerializer s)
    {
        _radialOffset = s.ReadDouble();
        _planarOffset = s.ReadDouble();
    }

    /// <summary>
    /// Goes through the setters, so a subclass that links the offsets ends with both equal to the
    /// last value set.
    /// </summary>
    public ToolingType(double radialOffset, double planarOffset)
    {
        RadialOffset = radialOffset;
        PlanarOffset = planarOffset;
    }
    public ToolingType(IHaveRadialAndPlanarOffsets radialPlanarOffsets)
    {
        RadialOffset = radialPlanarOffsets.RadialOffset;
        PlanarOffset = radialPlanarOffsets.PlanarOffset;
    }
    /// <summary>
    /// Copies through the getters, so an offset that the source does not apply arrives as 0.0.
    /// </summary>
    public ToolingType(ToolingType other)
    {
        RadialOffset = other.RadialOffset;
        PlanarOffset = other.PlanarOffset;
    }

    public virtual bool RadialPlanarEqual => false;
    public virtual bool AffectsRadialOffset => true;
    public virtual bool AffectsPlanarOffset => true;

    private double _radialOffset;
    public double RadialOffset
    {
        // The stored value is kept even when the getter reports 0.0, and it is still what
        // Serialize writes.
        get =>
            !AffectsRadialOffset ? 0.0 :
            _radialOffset;
        set
        {
            _radialOffset = value;
            // When the offsets are linked, the other backing field is written directly, so the
            // other setter does not run.
            if (RadialPlanarEqual) _planarOffset = value;
        }
    }
    private double _planarOffset;
    public double PlanarOffset
    {
        get =>
            !AffectsPlanarOffset ? 0.0 :
            _planarOffset;
        set
        {
            _planarOffset = value;
            if (RadialPlanarEqual) _radialOffset = value;
        }
    }
}

[Blur("NoneToolingType")]
public class NoneToolingType : ToolingType
{
    protected NoneToolingType(BlurSerializer s) : base(s) { }
    public NoneToolingType() : base(0.0, 0.0) { }
    public NoneToolingType(NoneToolingType other) : base(other) { }
    /// <summary>
    /// Passes the source offsets through the base setters; since the offsets are linked, the planar
    /// value set second overwrites both, so offsets 2 and 3 store 3 for each, while the getters
    /// still return 0.0.
    /// </summary>
    public NoneToolingType(IHaveRadialAndPlanarOffsets radialPlanarOffsets) : 
        base(radialPlanarOffsets)
    { }

    public override bool AffectsRadialOffset => false;
    public override bool AffectsPlanarOffset => false;
    public override bool RadialPlanarEqual => true;

    public override string Name => "None";

    public override string ToolingIconResName { get; }
    public override string AddToolingIconResName { get; }
}

[Blur("PinNestToolingType")]
public class PinNestToolingType : ToolingType
{ 
    protected PinNestToolingType(BlurSerializer s) : base(s) { }
    public PinNestToolingType(double radialOffset, double planarOffset) : 
        base(radialOffset,planarOffset)
    {}
    public PinNestToolingType(PinNestToolingType other) : base(other) {}

    /// <summary>
    /// The display name comes from the localized string resources.
    /// </summary>
    public override string Name => PropertyStrings.Pin_Nest;
    public override string ToolingIconResName => "PinNestIcon";
    public override string AddToolingIconResName => "SMRwithPinNestAndDimension";
}
