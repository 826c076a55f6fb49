/*
 * Holds a date and time for an instrument action along with the value it was created with; the
 * value can be copied from another parameter, compared, serialized and traced. Only the property
 * setter raises PropertyChanged.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A date and time action parameter.
/// </summary>
[DebuggerDisplay("{_name}, {value}")]
[Blur("ActionParamDateTime", 0)]
public class ActionParamDateTime : InstrumentActionParameter, IActionParamDateTime
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    private DateTime _value;
    private DateTime _defaultValue;

    public ActionParamDateTime(string name, DateTime value) : base(name)
    {
        _value = value;
        _defaultValue = value;
    }

    /// <summary>
    /// The default is copied here since SetEqualTo takes only the current value from the source.
    /// </summary>
    public ActionParamDateTime(ActionParamDateTime source) : base(source)
    {
        _defaultValue = source._defaultValue;
        SetEqualTo(source);
    }

    /// <summary>
    /// Reads value then default, the order Serialize writes them; changing the order on one side
    /// alone would misread the fields.
    /// </summary>
    protected ActionParamDateTime(BlurSerializer s) : base(s)
    {
        _value = s.Read<DateTime>();
        _defaultValue = s.Read<DateTime>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_defaultValue);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamDateTime p)
        {
            base.SetEqualTo(input);
            _value = p._value;
        }
    }

    /// <summary>
    /// DateTime equality compares ticks and ignores Kind.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamDateTime p && _value == p._value;
    }

    /// <summary>
    /// The hash covers only the base state; Equals adds the value check.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>Sets the value without raising PropertyChanged.</summary>
    public bool SetValue(DateTime newValue)
    {
        _value = newValue;
        return true;
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("Value: " + _value);
    }

    public DateTime value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(value));
        }
    }

    public DateTime defaultValue => _defaultValue;
}
