/*
 * Modifier keys as flags with one bit each, so Control combined with Shift equals 6.
 */
namespace UI.Interfaces.UI;

[Flags]
public enum ModifierKeys
{
    None = 0,
    Alt = 1,
    Control = 2,
    Shift = 4,
    Windows = 8
}
