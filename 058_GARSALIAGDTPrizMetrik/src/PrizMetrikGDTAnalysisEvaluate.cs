using GARSALIA.Core;

namespace GARSALIA.GDT.PrizMetrik
{
    internal partial class PrizMetrikGDTAnalysis
    {
        /// <summary>
        /// Converts the checks into the engine's units (one reuse manager, so shared features are
        /// converted once), fills in missing nominals, evaluates and scales the result back into
        /// the caller's units. Any exception becomes an unknown result.
        /// </summary>
        public GDTEvalAttempt EvaluateGDT(GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, UnitsProfile units, GDTEvaluationMethods evalMethod, string owningFeatureName = null)
        {
            if (primaryGDTCheck == null || units == null)
            {
                return new GDTEvalUnknown(Strings.Unknown_evaluation_error);
            }
            try
            {
                var reuseMgr = new GDTReuseMgr();
                var primary = primaryGDTCheck.Convert(units, _prizMetrikUnitsProfile, reuseMgr) as GDTCheck;
                var related = (relatedGDTChecks ?? new List<GDTCheck>())
                    .Select(c => c.Convert(units, _prizMetrikUnitsProfile, reuseMgr) as GDTCheck).ToList();

                string errMsg;
                if (!AddMissingNominalsToCheck(primary, true, out errMsg))
                {
                    return new GDTEvalUnknown(errMsg);
                }
                foreach (GDTCheck check in related)
                {
                    if (!AddMissingNominalsToCheck(check, false, out errMsg))
                    {
                        return new GDTEvalUnknown(errMsg);
                    }
                }

                GDTEvalAttempt res = EvaluateGDTPriz(primary, related, evalMethod);
                res.Scale(_prizMetrikUnitsProfile, units);
                return res;
            }
            catch (Exception e)
            {
                logger.Error($"{owningFeatureName}: {e}");
                return new GDTEvalUnknown(Strings.Unknown_evaluation_error);
            }
        }
    }
}
