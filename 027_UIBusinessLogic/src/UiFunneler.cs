using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;

namespace UI.BusinessLogic
{
    /// <summary>
    /// this is essential to make application functional. Commands can/will spawn progress dialog windows:
    /// these will provide a pump for UI commands. To prevent this from happening, commands should only be accepted often enough that
    /// these progress controls are not invoked.
    /// </summary>
    static class UiFunneler
    {
        /// <summary>
        /// Allows one operation at a time across the app; the second caller gets allowed false and
        /// a null done action, so it must check allowed before calling done.
        /// </summary>
        public static (bool allowed, Action done) StartOperation()
        {
            // Unit tests skip the gate entirely and get a no-op done action.
            if (Globals.InUnitTest)
                return (true, () => { });
            if (Interlocked.CompareExchange(ref _performingOperation, 1, 0) == 1)
                return (false, null);
            return (true, () =>
            {
                // The flag is cleared before the queued callbacks run, so a callback that checks
                // InOperation or CanUndo sees the operation as finished.
                Interlocked.Exchange(ref _performingOperation, 0);
                lock (_whenDone)
                {
                    _whenDone.ForEach(a=>a());
                    _whenDone.Clear();
                }
            });
        }

        public static bool InOperation => Volatile.Read(ref _performingOperation) == 1;

        /// <summary>
        /// Defers the action until the current operation ends, or runs it now when none is active;
        /// the lock keeps it from slipping between the flag clear and the queue drain.
        /// </summary>
        public static void OnComplete(Action whenDone)
        {
            if (whenDone == null) return;
            lock (_whenDone)
            {
                if (InOperation)
                {
                    _whenDone.Add(whenDone);
                    return;
                }
                whenDone();
            }
        }
        static int _performingOperation = 0;
        static readonly List<Action> _whenDone = new List<Action>();
    }
}
