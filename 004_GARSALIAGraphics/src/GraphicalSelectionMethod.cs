/*
 * Describes a mouse selection gesture as five independent flags: two buttons and three modifier
 * keys. The flags are fixed at construction because their setters are private. Named presets cover
 * the common clicks. ToString renders the set flags as a plus-joined label, and == compares all
 * five flags.
 */
namespace GARSALIA.Graphics;
using System;

public struct GraphicalSelectionMethod
{
    public GraphicalSelectionMethod(bool LeftButton, bool RightButton, bool ControlKey, bool ShiftKey, bool AltKey)
    {
        this.LeftButton = LeftButton;
        this.RightButton = RightButton;
        this.ControlKey = ControlKey;
        this.ShiftKey = ShiftKey;
        this.AltKey = AltKey;
    }
    /// <summary>
    /// Presets built from the constructor's argument order (left, right, control, shift, alt); for
    /// example, ShiftControlLeftClick sets LeftButton, ControlKey and ShiftKey.
    /// </summary>
    public static GraphicalSelectionMethod LeftClick = new GraphicalSelectionMethod(true, false, false, false, false);
    public static GraphicalSelectionMethod RightClick = new GraphicalSelectionMethod(false, true, false, false, false);
    public static GraphicalSelectionMethod ShiftLeftClick = new GraphicalSelectionMethod(true, false, false, true, false);
    public static GraphicalSelectionMethod ControlLeftClick = new GraphicalSelectionMethod(true, false, true, false, false);
    public static GraphicalSelectionMethod AltLeftClick = new GraphicalSelectionMethod(true, false, false, false, true);
    public static GraphicalSelectionMethod ShiftControlLeftClick = new GraphicalSelectionMethod(true, false, true, true, false);
    public bool LeftButton { get; private set; }
    public bool RightButton { get; private set; }
    public bool ControlKey { get; private set; }
    public bool ShiftKey { get; private set; }
    public bool AltKey { get; private set; }

    public override string ToString()
    {
        string s = "";
        // Each set flag appends its name and a plus, always in the order Left, Right, Control,
        // Shift, Alt.
        if (LeftButton) s += "Left+";
        if (RightButton) s += "Right+";
        if (ControlKey) s += "Control+";
        if (ShiftKey) s += "Shift+";
        if (AltKey) s += "Alt+";
        // Drops the trailing plus, so ControlLeftClick builds Left+Control+ and returns
        // Left+Control; with no flag set, the length check skips the trim.
        if (s.Length > 0 && s[s.Length - 1] == '+') s = s.Substring(0, s.Length - 1);
        return s;
    }

    public static bool operator ==(GraphicalSelectionMethod lhs, GraphicalSelectionMethod rhs)
    {
        // Equal only when every flag matches, so ShiftLeftClick and ShiftControlLeftClick are
        // unequal.
        return
            lhs.LeftButton == rhs.LeftButton &&
            lhs.RightButton == rhs.RightButton &&
            lhs.ControlKey == rhs.ControlKey &&
            lhs.ShiftKey == rhs.ShiftKey &&
            lhs.AltKey == rhs.AltKey;
    }
    public static bool operator !=(GraphicalSelectionMethod lhs, GraphicalSelectionMethod rhs)
    {
        return !(lhs == rhs);
    }
    public override bool Equals(object obj)
    {
        // Defers to the value-type default, which compares the struct's field values rather than
        // calling ==.
        return base.Equals(obj);
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
