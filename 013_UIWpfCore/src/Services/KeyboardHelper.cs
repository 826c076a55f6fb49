/*
 * Answers keyboard and mouse state queries and converts between the interface's Key values, WPF
 * keys and Win32 virtual-key codes, routing every key through KeyboardService's converters and
 * reading live state from WPF's Keyboard and Mouse classes.
 */
using System.Composition;
using System.Windows.Input;
using UI.Interfaces.UI;
using Key = UI.Interfaces.UI.Key;
using ModifierKeys = UI.Interfaces.UI.ModifierKeys;

namespace UI.WpfCore.Services;

/// <summary>
/// Class to help perform <see cref="Keyboard"/> related operations.
/// </summary>
[Export(typeof(IKeyboardHelper))]
[Shared]
public class KeyboardHelper : IKeyboardHelper{
    /// <inheritdoc />
    public bool IsModifierKeyPressed(ModifierKeys modifier) {
        var modifierWindows = KeyboardService.ConvertFromModifier(modifier);
        // HasFlag is true when every bit of the converted modifier is held, even if other
        // modifiers are pressed too.
        return (Keyboard.Modifiers).HasFlag(modifierWindows);
    }

    /// <inheritdoc />
    public bool IsKeyPressed(Key key) {
        return Keyboard.IsKeyDown(KeyboardService.ConvertFromKey(key));
    }

    /// <inheritdoc />
    public Key ToKey(object key) {
        // Unboxes the argument, so anything other than a boxed WPF Key throws
        // InvalidCastException.
        return KeyboardService.ConvertToKey((System.Windows.Input.Key)key);
    }

    /// <inheritdoc />
    public Key KeyFromVirtualKey(int virtualKey) {
        return KeyboardService.ConvertToKey(KeyInterop.KeyFromVirtualKey(virtualKey));
    }

    /// <inheritdoc />
    public int VirtualKeyFromKey(Key virtualKey) {
        return KeyInterop.VirtualKeyFromKey(KeyboardService.ConvertFromKey(virtualKey));
    }

    /// <inheritdoc />
    public bool IsLeftMouseButtonPressed() {
        return Mouse.LeftButton == MouseButtonState.Pressed;
    }

    /// <inheritdoc />
    public bool IsRightMouseButtonPressed() {
        return Mouse.RightButton == MouseButtonState.Pressed;
    }
}
