namespace GARSALIA.Core
{
    /// <summary>
    /// Holds the upgradeable read lock of a ReaderWriterLockSlim until disposed.
    /// </summary>
    public sealed class ScopedUpgradeableReadLock : IDisposable
    {
        private ReaderWriterLockSlim _lock;

        public ScopedUpgradeableReadLock(ReaderWriterLockSlim rwLock)
        {
            _lock = rwLock;
            _lock.EnterUpgradeableReadLock();
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _lock, null)?.ExitUpgradeableReadLock();
        }
    }
}
