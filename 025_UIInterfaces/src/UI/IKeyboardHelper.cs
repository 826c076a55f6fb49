/*
 * Maps platform keys and virtual-key codes to Key and back, and queries the state of modifiers,
 * keys and mouse buttons.
 */
namespace UI.Interfaces.UI;

public interface IKeyboardHelper
{
    Key ToKey(object key);

    bool IsModifierKeyPressed(ModifierKeys modifier);

    bool IsKeyPressed(Key key);

    Key KeyFromVirtualKey(int virtualKey);

    int VirtualKeyFromKey(Key virtualKey);

    bool IsLeftMouseButtonPressed();
    bool IsRightMouseButtonPressed();
}
