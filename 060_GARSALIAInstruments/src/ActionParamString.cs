/*
 * Holds a string value for an instrument action plus a selected flag, so it can serve as one
 * option of a list. The default text is fixed at construction, while value and selected can be
 * copied from another string parameter, compared, serialized and traced, and each property setter
 * raises PropertyChanged.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// A string action parameter; as an option of an <see cref="ActionParamStringList"/> its name
/// and value are the option text and <see cref="selected"/> marks the chosen one.
/// </summary>
[DebuggerDisplay("{_name}, {value}, selected: {selected}")]
[Blur("ActionParamString", 0)]
public class ActionParamString : InstrumentActionParameter, IActionParamString
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    /// <summary>Compares the string values only.</summary>
    public static IEqualityComparer<ActionParamString> ValueComparer { get; } =
        EqualityComparer<ActionParamString>.Create((a, b) => a?.value == b?.value, a => a.value?.GetHashCode() ?? 0);

    private string _value;
    /// <summary>
    /// Set only in the constructors and never changed afterwards.
    /// </summary>
    private readonly string _defaultValue;
    private bool _selected;

    public ActionParamString(string name, string value, bool selected = false) : base(name)
    {
        _value = value;
        _defaultValue = value;
        _selected = selected;
    }

    /// <summary>
    /// Uses the name as the value, so an option's text and name are the same; for example new
    /// ActionParamString("Fine", true) has name and value "Fine" and starts selected.
    /// </summary>
    public ActionParamString(string name, bool selected) : this(name, name, selected)
    {
    }

    public ActionParamString(ActionParamString source) : base(source)
    {
        _defaultValue = source._defaultValue;
        SetEqualTo(source);
    }

    /// <summary>
    /// Reads value, default and selected flag in the order Serialize writes them.
    /// </summary>
    protected ActionParamString(BlurSerializer s) : base(s)
    {
        _value = s.ReadString();
        _defaultValue = s.ReadString();
        _selected = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_defaultValue);
        s.Write(_selected);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamString p)
        {
            base.SetEqualTo(input);
            _value = p._value;
            _selected = p._selected;
        }
    }

    /// <summary>
    /// Both the text and the selected flag must match, unlike ValueComparer, which looks at the
    /// text only.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamString p && _value == p._value && _selected == p._selected;
    }

    /// <summary>
    /// The hash covers only the base state, so equal parameters always share it.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("Value: " + _value + (_selected ? " (selected)" : ""));
    }

    public string value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(value));
        }
    }

    public string defaultValue => _defaultValue;

    public bool selected
    {
        get => _selected;
        set
        {
            _selected = value;
            OnPropertyChanged(nameof(selected));
        }
    }
}
