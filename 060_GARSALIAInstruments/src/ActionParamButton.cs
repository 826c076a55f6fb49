/*
 * Records whether a button parameter has been pressed; the flag is copied, compared, serialized
 * and, through the property setter, reported with PropertyChanged. A button built from a name
 * starts unpressed.
 */
using System.Diagnostics;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

/// <summary>
/// An action parameter shown as a button; a press is recorded in <see cref="bIsPressed"/> and
/// handed to the instrument with the action.
/// </summary>
[DebuggerDisplay("{_name}, pressed: {bIsPressed}")]
[Blur("ActionParamButton", 0)]
public class ActionParamButton : InstrumentActionParameter, IActionParamButton
{
    private bool _isPressed;

    public ActionParamButton(string name) : base(name)
    {
    }

    public ActionParamButton(ActionParamButton source) : base(source)
    {
        SetEqualTo(source);
    }

    /// <summary>
    /// Reads the flag after the base state, matching the order Serialize writes it.
    /// </summary>
    protected ActionParamButton(BlurSerializer s) : base(s)
    {
        _isPressed = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_isPressed);
    }

    /// <summary>
    /// Any other parameter kind leaves this button unchanged, including its pressed flag.
    /// </summary>
    public override void SetEqualTo(IActionParameter input)
    {
        if (input is ActionParamButton p)
        {
            base.SetEqualTo(input);
            _isPressed = p._isPressed;
        }
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj) && obj is ActionParamButton p && _isPressed == p._isPressed;
    }

    /// <summary>
    /// Only the base state feeds the hash; Equals also compares the pressed flag.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public bool bIsPressed
    {
        get => _isPressed;
        set
        {
            _isPressed = value;
            OnPropertyChanged(nameof(bIsPressed));
        }
    }
}
