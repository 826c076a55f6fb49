namespace GARSALIA.Geometry
{
    /// <summary>
    /// Holds a monitor lock on an object until disposed (for use in a using block).
    /// </summary>
    public sealed class ScopedLock : IDisposable
    {
        private readonly object _lockObject;

        public ScopedLock(object lockObject)
        {
            _lockObject = lockObject;
            Monitor.Enter(_lockObject);
        }

        public void Dispose()
        {
            Monitor.Exit(_lockObject);
        }
    }
}
