namespace GARSALIA.Core
{
    /// <summary>
    /// Holds the read lock of a ReaderWriterLockSlim until disposed.
    /// </summary>
    public sealed class ScopedReadLock : IDisposable
    {
        private ReaderWriterLockSlim _lock;

        public ScopedReadLock(ReaderWriterLockSlim rwLock)
        {
            _lock = rwLock;
            _lock.EnterReadLock();
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _lock, null)?.ExitReadLock();
        }
    }
}
