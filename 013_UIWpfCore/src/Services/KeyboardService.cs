using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Editing;
using static UI.BusinessLogic.KeyboardShortcuts;
using UI.Interfaces.UI;
using Keyboard = System.Windows.Input.Keyboard;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using Key = UI.Interfaces.UI.Key;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Translates WPF key events into the application's own key and modifier enums and passes them
    /// to the shortcut handlers.
    /// </summary>
    public static class KeyboardService
    {
        /// <summary>
        ///  Event handler for KeyUp/KeyDown for the Root window.
        ///  Use explicitly if you want to continue routing the key event after processing it.
        /// </summary>
        /// <param name="e">Event data from the event handler.</param>
        /// <param name="isPreview">if a preview event</param>
        /// <param name="isKeyUp">if it is key up event</param>
        /// <param name="localShortcuts">shortcuts for the current workflow</param>
        public static bool HandleKeyEvent(KeyEventArgs e, bool isPreview, bool isKeyUp, IKeyboardShortcutStack localShortcuts = null)
        {
            // The text-control check applies only with no modifier or with Shift alone. Typed
            // characters then reach the control, while Ctrl or Alt combinations still go to
            // shortcuts even inside a text box.
            if (Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == ModifierKeys.Shift)
            {
                //find if the original source is a textbox - and disable hotkeys in the application if the user is currently typing
                if (IsKeyboardInputControl(e.OriginalSource))
                {
                    return false;
                }
            }

            //convert to our format
            var key = ConvertToKey(e.Key == System.Windows.Input.Key.System ? e.SystemKey : e.Key);
            var modifier = ConvertToModifier(Keyboard.Modifiers);

            bool result;
            // Preview events, and any event when there is no local stack, go to the
            // application-wide shortcuts. Otherwise the local stack handles the event and is
            // always told it is not a preview.
            if (localShortcuts == null || isPreview)
            {
                result = ApplicationShortcuts.TryHandleShortcut(key, modifier, isPreview, isKeyUp, e.IsRepeat);
            }
            else
            {
                result = localShortcuts.TryHandleShortcut(key, modifier, false, isKeyUp, e.IsRepeat);
            }

            if (!result)
            {
                return false;
            }

            // The event is marked handled only when a shortcut matched, so an unmatched key keeps
            // routing normally.
            e.Handled = true;
            return true;
        }

        /// <summary>
        /// Convert from wpf to our own cross platform data model
        /// </summary>
        /// <param name="other">the wpf type</param>
        /// <returns>the translated enum</returns>
        internal static Key ConvertToKey(System.Windows.Input.Key other)
        {
            // The name is parsed back into the source enum and then unboxed as the target enum, so
            // the numeric value is what carries over. Both enums must give the same number to the
            // same key.
            return (Key)System.Enum.Parse(typeof(System.Windows.Input.Key), other.ToString());
        }

        /// <summary>
        /// Convert our own cross platform data model to wpf
        /// </summary>
        /// <param name="other">the translated enum</param>
        /// <returns>the wpf type</returns>
        internal static System.Windows.Input.Key ConvertFromKey(Key other)
        {
            return (System.Windows.Input.Key)System.Enum.Parse(typeof(Key), other.ToString());
        }

        /// <summary>
        /// Convert from wpf to our own cross platform data model
        /// </summary>
        /// <param name="other">the wpf type</param>
        /// <returns>the translated enum</returns>
        private static UI.Interfaces.UI.ModifierKeys ConvertToModifier(System.Windows.Input.ModifierKeys other)
        {
            return (UI.Interfaces.UI.ModifierKeys)System.Enum.Parse(typeof(System.Windows.Input.ModifierKeys), other.ToString());
        }

        /// <summary>
        /// Convert our own cross platform data model to wpf
        /// </summary>
        /// <param name="other">the translated enum</param>
        /// <returns>the wpf type</returns>
        internal static System.Windows.Input.ModifierKeys ConvertFromModifier(UI.Interfaces.UI.ModifierKeys other)
        {
            return (System.Windows.Input.ModifierKeys)System.Enum.Parse(typeof(UI.Interfaces.UI.ModifierKeys), other.ToString());
        }

        /// <summary>
        /// this will filter some controls. we only shortcut to most of the standard controls,
        /// so the keyboard works as expected in auxiliary controls (for copying, pasting, cursor keys etc)
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private static bool IsKeyboardInputControl(object ctrl)
        {
            // Only these four types count as text entry. Any other focused control lets unmodified
            // keys trigger shortcuts.
            return ctrl is System.Windows.Controls.TextBox
                || ctrl is System.Windows.Controls.ComboBoxItem
                || ctrl is TextArea
                || ctrl is System.Windows.Controls.RichTextBox;
        }
    }
}
