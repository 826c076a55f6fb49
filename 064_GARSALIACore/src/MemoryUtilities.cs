namespace GARSALIA.Core
{
    /// <summary>
    /// System memory checks; <see cref="OnLowSystemMemory"/> is raised by a poll started with the first subscriber.
    /// </summary>
    public static class MemoryUtilities
    {
        /// <summary>Free memory below this raises <see cref="OnLowSystemMemory"/>.</summary>
        public const double LowMemoryThresholdInMegaBytes = 512;

        private static EventHandler _onLowSystemMemory;
        private static System.Threading.Timer _poll;
        private static readonly object _lock = new object();

        public static event EventHandler OnLowSystemMemory
        {
            add
            {
                lock (_lock)
                {
                    _onLowSystemMemory += value;
                    _poll ??= new System.Threading.Timer(_ => CheckMemory(), null, 5000, 5000);
                }
            }
            remove
            {
                lock (_lock)
                    _onLowSystemMemory -= value;
            }
        }

        /// <summary>Memory still available to the process, in MB.</summary>
        public static double GetFreeMemoryInMegaBytes()
        {
            var info = GC.GetGCMemoryInfo();
            return (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / (1024.0 * 1024.0);
        }

        private static void CheckMemory()
        {
            if (GetFreeMemoryInMegaBytes() < LowMemoryThresholdInMegaBytes)
                _onLowSystemMemory?.Invoke(null, EventArgs.Empty);
        }
    }
}
