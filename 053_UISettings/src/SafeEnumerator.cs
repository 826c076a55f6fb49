/*
 * Wraps an enumerator so that enumeration holds a write lock on the shared ReaderWriterLockSlim
 * from construction until Dispose, blocking other readers and writers meanwhile; a foreach
 * disposes it when the loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UI.Settings
{
    public class SafeEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator<T> _inner;
        private ReaderWriterLockSlim _locker;
        private bool _entered;

        public SafeEnumerator(IEnumerator<T> inner, ReaderWriterLockSlim locker)
        {
            // With a null lock a private one is created, which gives no exclusion against other
            // code.
            _locker = locker ?? new ReaderWriterLockSlim();
            _inner = inner;
            // Skips entering when this thread already holds the write lock; Dispose then leaves
            // the caller's lock held.
            if (!_locker.IsWriteLockHeld)
            {
                _locker.EnterWriteLock();
                _entered = true;
            }
        }

        public void Dispose()
        {
            // _entered makes sure the lock is exited only once, and only if this instance took it.
            if (_entered)
            {
                _entered = false;
                _locker.ExitWriteLock();
            }
        }

        public bool MoveNext()
        {
            return _inner.MoveNext();
        }

        public void Reset()
        {
            _inner.Reset();
        }

        public T Current
        {
            get { return _inner.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }

}
