namespace GARSALIA.Core
{
    /// <summary>
    /// Holds the write lock of a ReaderWriterLockSlim until disposed.
    /// </summary>
    public sealed class ScopedWriteLock : IDisposable
    {
        private ReaderWriterLockSlim _lock;

        public ScopedWriteLock(ReaderWriterLockSlim rwLock)
        {
            _lock = rwLock;
            _lock.EnterWriteLock();
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _lock, null)?.ExitWriteLock();
        }
    }
}
