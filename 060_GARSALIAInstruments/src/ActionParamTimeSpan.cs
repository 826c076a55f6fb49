/*
 * Holds a named TimeSpan value with a default fixed at construction; neither setter checks a
 * range, and only the value is serialized.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;

namespace GARSALIA.Instruments;

[Blur("ActionParamTimeSpan")]
public class ActionParamTimeSpan : InstrumentActionParameter, IActionParamTimeSpan
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    
    public TimeSpan _value = new TimeSpan();
    public readonly TimeSpan _defaultValue;

    /// <summary>
    /// Writes the base and then the value, which the constructor below reads back in the same
    /// order.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
    }
    /// <summary>
    /// The default is not read, so a deserialized instance has TimeSpan.Zero as its default.
    /// </summary>
    protected ActionParamTimeSpan(BlurSerializer s) : base(s)
    {
        _value = s.Read<TimeSpan>();
    }

    public ActionParamTimeSpan(string name, TimeSpan newValue) : base(name)
    {
        _defaultValue = newValue;
        _value = newValue;
    }

    public ActionParamTimeSpan(ActionParamTimeSpan source):base(source)
    {
        // The default is taken from the source's current value, not from its default.
        _defaultValue = source._value;
        SetEqualTo(source);
    }
    public override void SetEqualTo(IActionParameter input)
    {
        ActionParamTimeSpan item = input as ActionParamTimeSpan;
        if (item == null)
            return;
        base.SetEqualTo(input);

        _value = item._value;
    }

    public TimeSpan value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged("value");
        }
    }
    public TimeSpan defaultValue
    {
        get => _defaultValue;
    }

    public override bool Equals(object obj)
    {
        if (base.Equals(obj) == false)
            return false;

        ActionParamTimeSpan item = obj as ActionParamTimeSpan;
        if (item == null)
            return false;

        // Only the value is compared after the base; the default plays no part.
        return _value == item._value;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Always succeeds and, unlike the value setter, raises no change notification.
    /// </summary>
    public bool SetValue(TimeSpan newValue)
    {
        _value = newValue;
        return true;
    }

    public override void TraceOut()
    {
        base.TraceOut();

        logger.Debug("Value: " + _value.ToString());
    }
}
