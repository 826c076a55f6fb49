/*
 * Defines a list parameter of geometric features together with the feature types it holds. Every
 * concrete feature extends the abstract FeatureActionParam, which stores an identifier, a scan
 * flag and an accuracy string, and each subclass adds shape data such as centers, directions and
 * sizes. Each type serializes its base fields first and then its own in a fixed order, and its
 * reading constructor must read them back in that order. SetEqualTo in each type ignores input of
 * any other type. Equals as defined here compares the list and the three common fields, but not
 * the subclasses' shape properties.
 */
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[DebuggerDisplay($"featureCount: {{{nameof(_features)}.Count}}")]
[Blur("ActionParamFeatures")]
public class ActionParamFeatures : InstrumentActionParameter
{
    /// <summary>
    /// List order is significant for Equals and for serialization.
    /// </summary>
    private List<FeatureActionParam> _features = new List<FeatureActionParam>();

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteObjects(_features);
    }

    protected ActionParamFeatures(BlurSerializer s) : base(s)
    {
        _features = s.ReadObjectList<FeatureActionParam>();
    }

    public ActionParamFeatures(string name) : base(name)
    {
    }

    public ActionParamFeatures(ActionParamFeatures source) : base(source)
    {
        // The field initializer has already created the list, so the Clear call inside SetEqualTo
        // is valid here.
        SetEqualTo(source);
    }

    /// <summary>
    /// This returns the live list, not a copy.
    /// </summary>
    public List<FeatureActionParam> features => _features;

    public void AddFeature(FeatureActionParam feature)
    {
        // The feature is stored by reference without a copy, so later changes to it show up in
        // this list.
        _features.Add(feature);
    }

    public void Clear()
    {
        _features.Clear();
    }

    public override bool Equals(object? obj)
    {
        if (!base.Equals(obj))
            return false;
        var other = obj as ActionParamFeatures;
        if (other == null)
            return false;

        if (_features.Count != other._features.Count)
            return false;
        for (var i = 0; i < _features.Count; i++)
            if (!Equals(_features[i], other._features[i]))
                return false;

        return true;
    }

    public override int GetHashCode()
    {
        // The features are not hashed, so instances that differ only in their features share a
        // hash.
        return base.GetHashCode();
    }

    public override void SetEqualTo(IActionParameter input)
    {
        ActionParamFeatures? actionParamFeature = input as ActionParamFeatures;
        // Input of any other type leaves this instance unchanged.
        if (actionParamFeature == null)
            return;

        base.SetEqualTo(actionParamFeature);

        _features.Clear();
        foreach (FeatureActionParam item in actionParamFeature._features)
            _features.Add(item.MakeCopy());
    }

    public override void TraceOut()
    {
        base.TraceOut();
        // The count is logged first, and then each feature traces itself.
        logger.Debug("features: " + _features.Count);
        foreach (var item in _features)
            item.TraceOut();
    }

    /// <summary>
    /// This logger is static and shared by every instance of the list class.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");
}

/// <summary>
/// Holds a circle's center, normal direction and diameter. With no Equals override here, two
/// circles that differ only in these values compare by FeatureActionParam.Equals alone.
/// </summary>
[Blur("CircleFeatureActionParam")]
public class CircleFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public NVector3 NormalDirection { get; set; }
    public double Diameter { get; set; }

    public CircleFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    /// <summary>
    /// This copy constructor chains to the plain constructor rather than to a base copy
    /// constructor, so from the base it takes only the name and the three common fields.
    /// </summary>
    public CircleFeatureActionParam(CircleFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Diameter = src.Diameter;
    }

    protected CircleFeatureActionParam(BlurSerializer s) : base(s)
    {
        // The read order center, normal, diameter must match the write order in Serialize.
        Center = s.Read<NVector3>();
        NormalDirection = s.Read<NVector3>();
        Diameter = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(NormalDirection);
        s.Write(Diameter);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        // A non-circle input returns early, before any base fields are copied.
        if (input is not CircleFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Diameter = src.Diameter;
    }
}

/// <summary>
/// Has the same fields as the circle feature, but it is tagged separately so that it reloads as its
/// own type.
/// </summary>
[Blur("DiskFeatureActionParam")]
public class DiskFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public NVector3 NormalDirection { get; set; }
    public double Diameter { get; set; }

    public DiskFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public DiskFeatureActionParam(DiskFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Diameter = src.Diameter;
    }

    protected DiskFeatureActionParam(BlurSerializer s) : base(s)
    {
        Center = s.Read<NVector3>();
        NormalDirection = s.Read<NVector3>();
        Diameter = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(NormalDirection);
        s.Write(Diameter);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not DiskFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Diameter = src.Diameter;
    }
}

/// <summary>
/// Holds a position, a scanning length and a scanning direction. The double sits between the two
/// vectors in both read and write order.
/// </summary>
[Blur("EdgePointFeatureActionParam")]
public class EdgePointFeatureActionParam : FeatureActionParam
{
    public NVector3 Position { get; set; }
    public double ScanningLength { get; set; }
    public NVector3 ScanningDirection { get; set; }

    public EdgePointFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public EdgePointFeatureActionParam(EdgePointFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Position = src.Position;
        ScanningLength = src.ScanningLength;
        ScanningDirection = src.ScanningDirection;
    }

    protected EdgePointFeatureActionParam(BlurSerializer s) : base(s)
    {
        // This must stay in step with Serialize: Position, then ScanningLength, then
        // ScanningDirection.
        Position = s.Read<NVector3>();
        ScanningLength = s.ReadDouble();
        ScanningDirection = s.Read<NVector3>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Position);
        s.Write(ScanningLength);
        s.Write(ScanningDirection);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not EdgePointFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Position = src.Position;
        ScanningLength = src.ScanningLength;
        ScanningDirection = src.ScanningDirection;
    }
}

/// <summary>
/// This abstract base gives every feature an identifier, a scan flag and an accuracy string.
/// Subclasses call its constructors and then append their own fields.
/// </summary>
[Blur("FeatureActionParam")]
public abstract class FeatureActionParam : InstrumentActionParameter
{
    public string Identifier { get; set; }
    public bool GetsScanned { get; set; }
    public string Accuracy { get; set; }

    protected FeatureActionParam(string name, string identifier, bool getsScanned, string accuracy) : base(name)
    {
        Identifier = identifier;
        GetsScanned = getsScanned;
        Accuracy = accuracy;
    }

    protected FeatureActionParam(BlurSerializer s) : base(s)
    {
        // The read order Identifier, GetsScanned, Accuracy matches the write order in Serialize.
        // Subclass fields follow after these.
        Identifier = s.ReadString();
        GetsScanned = s.ReadBool();
        Accuracy = s.ReadString();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Identifier);
        s.Write(GetsScanned);
        s.Write(Accuracy);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not FeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Identifier = src.Identifier;
        GetsScanned = src.GetsScanned;
        Accuracy = src.Accuracy;
    }

    public override bool Equals(object? obj)
    {
        if (!base.Equals(obj))
            return false;
        var other = obj as FeatureActionParam;
        if (other == null)
            return false;

        // String == compares by ordinal value, and two null strings count as equal.
        return Identifier == other.Identifier && GetsScanned == other.GetsScanned && Accuracy == other.Accuracy;
    }

    public override int GetHashCode()
    {
        // A null identifier contributes 0. Example: base hash 5 XOR identifier hash 3 gives 6.
        return base.GetHashCode() ^ (Identifier?.GetHashCode() ?? 0);
    }

    /// <summary>
    /// This logger is protected and static, so it is shared by all feature subclasses.
    /// </summary>
    protected static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");
}

/// <summary>
/// Holds a rectangular patch defined by its center, normal direction, length direction, length and
/// width.
/// </summary>
[Blur("PatchFeatureActionParam")]
public class PatchFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public NVector3 NormalDirection { get; set; }
    public NVector3 LengthDirection { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }

    public PatchFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public PatchFeatureActionParam(PatchFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Center = src.Center;
        NormalDirection = src.NormalDirection;
        LengthDirection = src.LengthDirection;
        Length = src.Length;
        Width = src.Width;
    }

    protected PatchFeatureActionParam(BlurSerializer s) : base(s)
    {
        // The read order is center, normal, length direction, length, width, which matches
        // Serialize.
        Center = s.Read<NVector3>();
        NormalDirection = s.Read<NVector3>();
        LengthDirection = s.Read<NVector3>();
        Length = s.ReadDouble();
        Width = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(NormalDirection);
        s.Write(LengthDirection);
        s.Write(Length);
        s.Write(Width);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not PatchFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        NormalDirection = src.NormalDirection;
        LengthDirection = src.LengthDirection;
        Length = src.Length;
        Width = src.Width;
    }
}

/// <summary>
/// Holds only a center and a diameter, with no direction.
/// </summary>
[Blur("SphereFeatureActionParam")]
public class SphereFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public double Diameter { get; set; }

    /// <summary>
    /// The center and diameter keep their default values until they are set after construction.
    /// </summary>
    public SphereFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public SphereFeatureActionParam(SphereFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Center = src.Center;
        Diameter = src.Diameter;
    }

    protected SphereFeatureActionParam(BlurSerializer s) : base(s)
    {
        Center = s.Read<NVector3>();
        Diameter = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(Diameter);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not SphereFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        Diameter = src.Diameter;
    }
}

/// <summary>
/// Has the same field layout as the patch feature, but it is tagged separately so that it keeps its
/// own type.
/// </summary>
[Blur("SquareSlotFeatureActionParam")]
public class SquareSlotFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public NVector3 NormalDirection { get; set; }
    public NVector3 LengthDirection { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }

    public SquareSlotFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public SquareSlotFeatureActionParam(SquareSlotFeatureActionParam src) : this(src.name, src.Identifier,
        src.GetsScanned, src.Accuracy)
    {
        Center = src.Center;
        NormalDirection = src.NormalDirection;
        LengthDirection = src.LengthDirection;
        Length = src.Length;
        Width = src.Width;
    }

    protected SquareSlotFeatureActionParam(BlurSerializer s) : base(s)
    {
        // The read order must match Serialize: center, normal, length direction, length, width.
        Center = s.Read<NVector3>();
        NormalDirection = s.Read<NVector3>();
        LengthDirection = s.Read<NVector3>();
        Length = s.ReadDouble();
        Width = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(NormalDirection);
        s.Write(LengthDirection);
        s.Write(Length);
        s.Write(Width);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not SquareSlotFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        NormalDirection = src.NormalDirection;
        LengthDirection = src.LengthDirection;
        Length = src.Length;
        Width = src.Width;
    }
}

/// <summary>
/// Holds a center, a normal direction, a length and a diameter.
/// </summary>
[Blur("StudFeatureActionParam")]
public class StudFeatureActionParam : FeatureActionParam
{
    public NVector3 Center { get; set; }
    public NVector3 NormalDirection { get; set; }
    public double Length { get; set; }
    public double Diameter { get; set; }

    public StudFeatureActionParam(string name, string identifier, bool getsScanned, string accuracy)
        : base(name, identifier, getsScanned, accuracy)
    {
    }

    public StudFeatureActionParam(StudFeatureActionParam src) : this(src.name, src.Identifier, src.GetsScanned,
        src.Accuracy)
    {
        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Length = src.Length;
        Diameter = src.Diameter;
    }

    protected StudFeatureActionParam(BlurSerializer s) : base(s)
    {
        Center = s.Read<NVector3>();
        NormalDirection = s.Read<NVector3>();
        // Length is read before Diameter, matching the write order in Serialize.
        Length = s.ReadDouble();
        Diameter = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Center);
        s.Write(NormalDirection);
        s.Write(Length);
        s.Write(Diameter);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is not StudFeatureActionParam src)
            return;

        base.SetEqualTo(src);

        Center = src.Center;
        NormalDirection = src.NormalDirection;
        Length = src.Length;
        Diameter = src.Diameter;
    }
}
