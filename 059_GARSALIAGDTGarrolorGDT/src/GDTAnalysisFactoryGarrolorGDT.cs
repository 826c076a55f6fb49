/*
 * Holds one GarrolorGDTAnalysis, built once by the static constructor, and hands that same
 * instance to every GetInstance caller.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT.GarrolorGDT
{
    public static class GDTAnalysisFactoryGarrolorGDT
    {
        private static readonly GarrolorGDTAnalysis Instance;

        public static IGDTAnalysis GetInstance()
        {
            return Instance;
        }

        static GDTAnalysisFactoryGarrolorGDT()
        {
            Instance = new GarrolorGDTAnalysis();
        }
    }
}
