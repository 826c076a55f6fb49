using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A named instrument action (measurement profile, scan, drive, level, UI request...) with its
/// parameters.
/// </summary>
[DebuggerDisplay("{name}, {actionType}, parameters: {parameters.Count}")]
[Blur("InstrumentAction", 0)]
public class InstrumentAction : IBlurSerializable
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentAction");

    /// <summary>Action types a play can choose as its acquisition mode: the kinds of measurement profile an
    /// instrument acquires points with (single, stable, spatial or temporal points, and the filtered line scan).</summary>
    public static readonly IReadOnlyList<AcType> AcquisitionModes = new[]
    {
        AcType.SinglePoint, AcType.StablePoint, AcType.SpatialScan, AcType.TemporalScan, AcType.Scan
    };

    /// <summary>Same name and action type.</summary>
    public static IEqualityComparer<InstrumentAction> NameActionTypeComparer { get; } = new NameActionTypeEqualityComparer(false);

    /// <summary>Same name and action type, and parameters of the same names and kinds.</summary>
    public static IEqualityComparer<InstrumentAction> UsingSameNameAcTypeAndParameterTypes { get; } = new NameActionTypeEqualityComparer(true);

    public string name { get; set; } = "Not Set";
    public AcType actionType { get; set; }
    public List<IActionParameter> parameters { get; set; } = new List<IActionParameter>();

    public InstrumentAction(AcType type)
    {
        actionType = type;
    }

    /// <summary>Deep copy: the parameters are copied, not shared.</summary>
    public InstrumentAction(InstrumentAction src)
    {
        name = src.name;
        actionType = src.actionType;
        parameters = src.parameters.Select(p => p.MakeCopy()).ToList();
    }

    protected InstrumentAction(BlurSerializer s)
    {
        name = s.ReadString();
        actionType = s.Read<AcType>();
        parameters = s.ReadObjectList<IActionParameter>();
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(name);
        s.Write(actionType);
        s.WriteObjects(parameters);
    }

    /// <summary>
    /// Scan actions carry the job's scan geometry rather than a reusable preset, so they are
    /// neither copied nor saved as local profiles.
    /// </summary>
    public static bool ShouldSkipLocalProfilePersistence(string modelId, AcType acType)
    {
        return acType is AcType.CreateScanArea or AcType.CreateScanLines or AcType.CreateMask or AcType.ScanAreaAndLine;
    }

    /// <summary>Action types that scan perimeters or lines given by the host.</summary>
    public static bool CanAcTypeMeasurePerimeter(AcType acType)
    {
        return acType is AcType.CommandSet or AcType.PartAreaMeasure or AcType.PartPerimeterMeasure
            or AcType.ScanArea or AcType.ScanLine or AcType.ScanAreaAndLine
            or AcType.CreateScanArea or AcType.CreateScanLines or AcType.CreateMask;
    }

    public IActionParameter GetParameterByName(string paramName)
    {
        return parameters.FirstOrDefault(p => p.name == paramName);
    }

    /// <summary>The first parameter of the given kind, or default.</summary>
    public T GetParameter<T>()
    {
        return parameters.OfType<T>().FirstOrDefault();
    }

    /// <summary>Replaces the parameter of the same name or adds it.</summary>
    public void UpdateOrAdd(IActionParameter param)
    {
        int i = parameters.FindIndex(p => p.name == param.name);
        if (i < 0)
        {
            parameters.Add(param);
        }
        else
        {
            parameters[i] = param;
        }
    }

    /// <summary>
    /// Copies the values of the source's parameters into the same-named parameters of this
    /// action; false when one of them has no counterpart of the same kind here.
    /// </summary>
    public bool SetParametersEqualTo(InstrumentAction source)
    {
        return source.parameters.Aggregate(true, (all, p) => SetParameterEqualTo(p) && all);
    }

    /// <summary>Copies the value into the same-named parameter of the same kind; false when there is none.</summary>
    public bool SetParameterEqualTo(IActionParameter param)
    {
        var match = GetParameterByName(param.name);
        if (match == null || match.GetType() != param.GetType())
        {
            return false;
        }
        match.SetEqualTo(param);
        return true;
    }

    /// <summary>True when every same-named parameter with units uses the same units in both actions.</summary>
    public bool UnitTypesMatch(InstrumentAction other)
    {
        return parameters.OfType<IHaveUnits>().All(p =>
            other.GetParameterByName(((IActionParameter)p).name) is not IHaveUnits o || p.UnitsMatch(o));
    }

    public void TraceOut()
    {
        logger.Debug("InstrumentAction: " + name + " (" + actionType + ")");
        foreach (var p in parameters)
        {
            p.TraceOut();
        }
    }

    public override string ToString() => name;

    private sealed class NameActionTypeEqualityComparer : IEqualityComparer<InstrumentAction>
    {
        private readonly bool _compareParameterTypes;

        public NameActionTypeEqualityComparer(bool compareParameterTypes)
        {
            _compareParameterTypes = compareParameterTypes;
        }

        public bool Equals(InstrumentAction x, InstrumentAction y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null || x.name != y.name || x.actionType != y.actionType)
            {
                return false;
            }
            return !_compareParameterTypes || x.parameters.Select(Key).OrderBy(k => k).SequenceEqual(y.parameters.Select(Key).OrderBy(k => k));
        }

        private static string Key(IActionParameter p) => p.GetType().FullName + "|" + p.name;

        public int GetHashCode(InstrumentAction obj) => HashCode.Combine(obj.name, obj.actionType);
    }
}
