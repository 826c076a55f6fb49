namespace GARSALIA.CAD
{
    /// <summary>
    /// Hands out one shared analysis double for all tests; any state set on it is seen by every
    /// caller.
    /// </summary>
    public static class CADAnalysisFactoryTestDouble
    {

        // Singleton instance
        private static readonly CADAnalysisTestDouble Instance;

        // Returns the singleton instance which will be used by the GARSALIA.GDT unit tests
        public static ICADAnalysis GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// The static constructor creates the instance once, before first use, under the runtime's
        /// type-initialization lock.
        /// </summary>
        static CADAnalysisFactoryTestDouble()
        {
            Instance = new CADAnalysisTestDouble();
        }
    }
}
