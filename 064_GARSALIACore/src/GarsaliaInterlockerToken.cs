namespace GARSALIA.Core
{
    /// <summary>
    /// The state of a light re-entrant lock taken with <see cref="GarsaliaInterlocker"/>: the owning
    /// thread and its entry depth.
    /// </summary>
    public class GarsaliaInterlockerToken
    {
        private int _owner;
        private int _depth;

        /// <summary>Spins (yielding) until the calling thread owns the token; re-entry just counts.</summary>
        internal void Enter()
        {
            int me = Environment.CurrentManagedThreadId;
            if (Volatile.Read(ref _owner) == me)
            {
                _depth++;
                return;
            }
            var spin = new SpinWait();
            while (Interlocked.CompareExchange(ref _owner, me, 0) != 0)
            {
                spin.SpinOnce();
            }
            _depth = 1;
        }

        internal void Exit()
        {
            if (--_depth == 0)
            {
                Volatile.Write(ref _owner, 0);
            }
        }
    }
}
