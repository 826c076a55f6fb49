/*
 * Holds a point for an instrument action, with the point it was created with as its default. The
 * point can be copied, compared, serialized and traced, and TransformAndScale maps it to another
 * frame or unit through the property setter, so listeners are notified.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A point action parameter.
/// </summary>
[DebuggerDisplay("{_name}, {value}")]
[Blur("ActionParamNVector", 0)]
public class ActionParamNVector : InstrumentActionParameter, IActionParamNVector
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    private NVector3 _value;
    private NVector3 _defaultValue;

    public ActionParamNVector(string name, NVector3 value) : base(name)
    {
        _value = value;
        _defaultValue = value;
    }

    /// <summary>
    /// The default is set before SetEqualTo because that call copies only the current point.
    /// </summary>
    public ActionParamNVector(ActionParamNVector source) : base(source)
    {
        _defaultValue = source._defaultValue;
        SetEqualTo(source);
    }

    /// <summary>
    /// Reads value then default, the same order Serialize writes them.
    /// </summary>
    protected ActionParamNVector(BlurSerializer s) : base(s)
    {
        _value = s.Read<NVector3>();
        _defaultValue = s.Read<NVector3>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_defaultValue);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamNVector p)
        {
            base.SetEqualTo(input);
            _value = p._value;
        }
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamNVector p && _value.Equals(p._value);
    }

    /// <summary>
    /// Hash from the base state only; Equals also checks the point.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>Sets the value without raising PropertyChanged.</summary>
    public bool SetValue(NVector3 newValue)
    {
        _value = newValue;
        return true;
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("Value: " + _value);
    }

    public NVector3 value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(value));
        }
    }

    public NVector3 defaultValue => _defaultValue;

    /// <summary>
    /// The function receives the current point and its result replaces it, raising PropertyChanged;
    /// for example a function that multiplies by 1000 turns (1, 2, 3) into (1000, 2000, 3000).
    /// </summary>
    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        value = transformAndScale(_value);
    }
}
