/*
 * Reads the physical keyboard state directly from Windows, apart from the UI's keyboard events, to
 * tell whether a key is held and which modifier keys are down. Keys are converted to virtual-key
 * codes by the injected keyboard helper and then tested with GetAsyncKeyState.
 */
using System.Collections.Generic;
using UI.Interfaces.UI;
using UI.Injection;
using static UI.Interfaces.UI.Key;

namespace UI.Graphics3D.Models
{
    public static class GraphicsKeyStateManager
    {
        /// <summary>
        /// GetAsyncKeyState sets the high-order bit of its result while the key is down.
        /// </summary>
        private const int KeyDownBitmask = 0x8000;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);
        private static readonly IKeyboardHelper _keyboardHelper = IoC.GetInstance<IKeyboardHelper>();
        private static readonly Key[] _modifierKeys = { LeftShift, RightShift, LeftCtrl, RightCtrl, LeftAlt, RightAlt };
        private static bool IsPhysicallyDown(Key key)
        {
            return (GetAsyncKeyState(_keyboardHelper.VirtualKeyFromKey(key)) & KeyDownBitmask) != 0;
        }
        private static bool IsAnyModifierDown()
        {
            foreach (var mod in _modifierKeys)
            {
                if (IsPhysicallyDown(mod))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Key None means no key at all, so it returns true only when none of the six modifiers is
        /// held. With exclusive set, any other held modifier fails the check: for example,
        /// LeftShift with RightShift also down returns false.
        /// </summary>
        public static bool IsKeyPressed(Key key, bool exclusive)
        {
            if (key == None)
            {
                return !IsAnyModifierDown();
            }
            if (!IsPhysicallyDown(key))
            {
                return false;
            }

            if (exclusive)
            {
                foreach (var mod in _modifierKeys)
                {
                    if (mod != key && IsPhysicallyDown(mod))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static HashSet<Key> GetKeyState()
        {
            var pressedKeys = new HashSet<Key>();
            foreach (var mod in _modifierKeys)
            {
                if (IsPhysicallyDown(mod))
                {
                    pressedKeys.Add(mod);
                }
            }
            return pressedKeys;
        }

    }
}
