/*
 * Keeps keyboard shortcuts in a list that behaves as a stack. A lookup searches from the newest
 * entry, so a later Push for the same key, modifiers, preview flag and key-up flag shadows older
 * ones until Remove takes it off. TryHandleShortcut looks up the top match under a lock, checks
 * the enabled and repeat rules, then runs the action after releasing the lock. Every operation
 * locks the list, so the methods can be called from different threads.
 */
using System;
using System.Collections.Generic;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Helpers
{
    public class KeyboardShortcutStack : IKeyboardShortcutStack
    {
        /// <summary>
        /// A registration. Only IsEnabled can change after construction.
        /// </summary>
        private class KeyboardShortcut
        {
            public bool IsEnabled { get; set; }
            public Action Action { get; }
            public Key PrimaryKey { get; }
            public ModifierKeys ModifierKeys { get; }
            public bool TriggerOnPreview { get; }
            public bool TriggerOnKeyUp { get; }
            public bool Repeats { get; }


            public KeyboardShortcut(Action action, Key primaryKey, ModifierKeys modifierKeys, bool triggerOnPreview = false, bool triggerOnKeyUp = false, bool repeats = true)
            {
                Action = action;
                PrimaryKey = primaryKey;
                ModifierKeys = modifierKeys;
                TriggerOnPreview = triggerOnPreview;
                TriggerOnKeyUp = triggerOnKeyUp;
                Repeats = repeats;
                IsEnabled = true;
            }

            /// <summary>
            /// Repeats is not part of a match, so two entries that differ only in Repeats shadow
            /// each other.
            /// </summary>
            public bool Matches(Key primaryKey, ModifierKeys modifierKeys, bool triggerOnPreview = false, bool triggerOnKeyUp = false)
            {
                return PrimaryKey == primaryKey && ModifierKeys == modifierKeys && TriggerOnPreview == triggerOnPreview && TriggerOnKeyUp == triggerOnKeyUp;
            }
        }

        private readonly List<KeyboardShortcut> _shortcuts = new List<KeyboardShortcut>();

        public void Push(Action action, Key key, ModifierKeys modKeys = ModifierKeys.None, bool triggerOnPreview = false, bool triggerOnKeyUp = false, bool repeats = true)
        {
            var newShortcut = new KeyboardShortcut(action, key, modKeys, triggerOnPreview, triggerOnKeyUp, repeats);

            lock (_shortcuts)
            {
                _shortcuts.Add(newShortcut);
            }
        }

        /// <summary>
        /// Removes only the newest matching entry, which exposes any older one with the same key
        /// combination.
        /// </summary>
        public void Remove(Key primaryKey, ModifierKeys modifiers = ModifierKeys.None, bool isPreview = false, bool isKeyUp = false)
        {
            lock (_shortcuts)
            {
                var index = FindShortcut(primaryKey, modifiers, isPreview, isKeyUp);
                if (index != -1)
                {
                    _shortcuts.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Affects only the newest match. Disabling it does not expose older entries.
        /// </summary>
        public void SetShortcutEnabled(bool isEnabled, Key primaryKey, ModifierKeys modifiers = ModifierKeys.None, bool isPreview = false, bool isKeyUp = false)
        {
            lock (_shortcuts)
            {
                var index = FindShortcut(primaryKey, modifiers, isPreview, isKeyUp);
                if (index != -1)
                {
                    _shortcuts[index].IsEnabled = isEnabled;
                }
            }
        }

        public bool TryHandleShortcut(Key key, ModifierKeys modifiers, bool isPreview, bool isKeyUp, bool isRepeat)
        {
            Action action = null;

            lock (_shortcuts)
            {
                var index = FindShortcut(key, modifiers, isPreview, isKeyUp);
                // A disabled top entry makes the call return false. Lookup never falls through to
                // older entries.
                if (index != -1 && _shortcuts[index].IsEnabled)
                {
                    // A repeat event on an entry with Repeats false is ignored, and the call
                    // returns false.
                    if (!isRepeat || _shortcuts[index].Repeats)
                    {
                        action = _shortcuts[index].Action;
                    }
                }
            }

            // The action runs outside the lock, so the callback does not execute while this thread
            // holds the list lock.
            if (action != null)
            {
                action();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the highest matching index or -1. Locking again is allowed because Monitor locks
        /// are re-entrant on the calling thread.
        /// </summary>
        private int FindShortcut(Key key, ModifierKeys modifiers, bool isPreview, bool isKeyUp)
        {
            lock (_shortcuts)
            {
                for (int i = _shortcuts.Count - 1; i >= 0; i--)
                {
                    if (_shortcuts[i].Matches(key, modifiers, isPreview, isKeyUp))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
