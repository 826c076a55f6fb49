using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Test double for <see cref="IGDTAnalysis"/> 
    /// </summary>
    internal class GDTAnalysisTestDouble : IGDTAnalysis
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public GDTAnalysisTestDouble()
        {
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="primaryGDTCheck"></param>
        /// <param name="relatedGDTChecks"></param>
        /// <param name="units"></param>
        /// <param name="evalMethod"></param>
        /// <param name="owningFeatureName"></param>
        /// <returns></returns>
        public GDTEvalAttempt EvaluateGDT(GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, UnitsProfile units, GDTEvaluationMethods evalMethod, string? owningFeatureName = null)
        {

            // Always reports an unknown outcome with no further data, whatever checks, units or
            // method are passed in.
            return new GDTEvalUnknown("Not Implemented (Test Double)", null, null);
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="translate"></param>
        public void SetTranslationProvider(ITranslate translate)
        {

        }


        /// <summary>
        /// Not Implemented
        /// </summary>
        public void DumpProviderErrorStringsAsResx()
        {

        }
    }
}
