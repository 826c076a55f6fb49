namespace Garrolor.GDT
{
    /// <summary>
    /// Wraps the native statistics handle returned by an evaluate call.
    /// </summary>
    internal class Statistics : IStatistics
    {
        private readonly IntPtr _rawStatistics;

        public Statistics(IntPtr rawStatistics)
        {
            _rawStatistics = rawStatistics;
        }

        public IntPtr getRawStatistics()
        {
            return _rawStatistics;
        }
    }
}
