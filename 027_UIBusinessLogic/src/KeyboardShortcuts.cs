/*
 * Exposes one application-wide KeyboardShortcutStack, created once per process.
 */
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic
{
    public static class KeyboardShortcuts
    {
        public static readonly KeyboardShortcutStack ApplicationShortcuts = new KeyboardShortcutStack();
    }
}
