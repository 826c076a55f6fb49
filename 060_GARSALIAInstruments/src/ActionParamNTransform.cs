/*
 * Wraps a transform for an instrument action, keeping the current value and the value it was
 * created with. The name constructor and SetEqualTo build new transforms from their inputs, so
 * later changes to those inputs do not reach this parameter; the property setter and SetValue
 * store the reference they are given.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A transform action parameter (e.g. the instrument's offset transform); holds its own copy.
/// </summary>
[DebuggerDisplay("{_name}, {value}")]
[Blur("ActionParamNTransform", 0)]
public class ActionParamNTransform : InstrumentActionParameter, IActionParameter<NTransform>
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    private NTransform _value;
    private NTransform _defaultValue;

    /// <summary>
    /// Two separate copies are made so that in-place changes to the current value do not reach the
    /// default.
    /// </summary>
    public ActionParamNTransform(string name, NTransform value) : base(name)
    {
        _value = new NTransform(value);
        _defaultValue = new NTransform(value);
    }

    public ActionParamNTransform(ActionParamNTransform source) : base(source)
    {
        _defaultValue = source._defaultValue;
        SetEqualTo(source);
    }

    /// <summary>
    /// Both transforms are read as serialized objects, value first, matching Serialize.
    /// </summary>
    protected ActionParamNTransform(BlurSerializer s) : base(s)
    {
        _value = (NTransform)s.ReadObject();
        _defaultValue = (NTransform)s.ReadObject();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_defaultValue);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamNTransform p)
        {
            base.SetEqualTo(input);
            _value = new NTransform(p._value);
        }
    }

    /// <summary>
    /// Transforms match within a tolerance rather than exactly; when this value is null, the other
    /// must be null too.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamNTransform p && (_value?.IsEqualWithinTolerance(p._value) ?? p._value == null);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>Sets the value without raising PropertyChanged.</summary>
    public bool SetValue(NTransform newValue)
    {
        _value = newValue;
        return true;
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("Value: " + _value);
    }

    public NTransform value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(value));
        }
    }

    public NTransform defaultValue => _defaultValue;
}
