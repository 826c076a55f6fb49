/*
 * Holds a yes/no value for an instrument action together with the value it was built with, which
 * copies, reads back and comparisons leave untouched. The property setter raises PropertyChanged,
 * while SetValue and SetEqualTo write the field directly.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A yes/no action parameter.
/// </summary>
[DebuggerDisplay("{_name}, {value}")]
[Blur("ActionParamBool", 0)]
public class ActionParamBool : InstrumentActionParameter, IActionParamBool
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    private bool _value;
    private bool _defaultValue;

    public ActionParamBool(string name, bool value) : base(name)
    {
        _value = value;
        _defaultValue = value;
    }

    /// <summary>
    /// The default is taken here because SetEqualTo copies only the current value, not the default.
    /// </summary>
    public ActionParamBool(ActionParamBool source) : base(source)
    {
        _defaultValue = source._defaultValue;
        SetEqualTo(source);
    }

    /// <summary>
    /// Reads the two values in the order Serialize writes them: value, then default.
    /// </summary>
    protected ActionParamBool(BlurSerializer s) : base(s)
    {
        _value = s.ReadBool();
        _defaultValue = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_defaultValue);
    }

    /// <summary>
    /// Input of any other parameter kind is ignored, leaving this one unchanged.
    /// </summary>
    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamBool p)
        {
            base.SetEqualTo(input);
            _value = p._value;
        }
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamBool p && _value == p._value;
    }

    /// <summary>
    /// Hashes the base state only, so parameters that differ only in value share a hash and Equals
    /// separates them.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>Sets the value without raising PropertyChanged.</summary>
    public bool SetValue(bool newValue)
    {
        _value = newValue;
        return true;
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("Value: " + _value);
    }

    public bool value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(value));
        }
    }

    public bool defaultValue => _defaultValue;
}
