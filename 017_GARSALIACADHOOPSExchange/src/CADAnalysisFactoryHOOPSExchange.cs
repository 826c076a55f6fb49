/*
 * Supplies one shared HOOPSCADAnalysis object to callers through the ICADAnalysis interface.
 */
namespace GARSALIA.CAD.HOOPSExchange
{
    public static class CADAnalysisFactoryHOOPSExchange
    {
        private static readonly HOOPSCADAnalysis Instance;
        public static ICADAnalysis GetInstance()
        {
            return Instance;
        }


        /// <summary>
        /// Runs once before first use, so every GetInstance call returns the same object.
        /// </summary>
        static CADAnalysisFactoryHOOPSExchange()
        {
            Instance = new HOOPSCADAnalysis();
        }
    }

}
