namespace GARSALIA.GDT.ProviderSelector;

using GARSALIA.Core;
using GARSALIA.GDT.GarrolorGDT;
using GARSALIA.GDT.PrizMetrik;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics;

/// <summary>
/// MEF export shares a single selector, while GDTAnalysisSelectorFactory builds its own instance,
/// so two selectors can coexist.
/// </summary>
[Export("Selector", typeof(IGDTAnalysis))]
[Shared]
internal class GDTAnalysisSelector : IGDTAnalysis
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GDTAnalysisSelector");

    // this could be instances of NullObject structs if there could be more than two services to consider, with ifs that flag them,
    // but if it's always just two of them this is simpler
    private IGDTAnalysis _gdtAnalysisPrizMetrik = null!;
    private IGDTAnalysis _gdtAnalysisGarrolorGDT = null!;

    public GDTAnalysisSelector()
    {
        // this could be a list or some such (apply enough polymorphism) to support arbitrarily many services, but for a couple def not worth the trouble
        _gdtAnalysisPrizMetrik = PrizMetrik.GDTAnalysisFactoryPrizMetrik.GetInstance();
        _gdtAnalysisGarrolorGDT = GarrolorGDT.GDTAnalysisFactoryGarrolorGDT.GetInstance();
    }
    /// <summary>
    /// Only the primary check's type drives the choice; related checks are not looked at.
    /// </summary>
    private IGDTAnalysis GetProvider(GDTCheck primaryGDTCheck)
    {
        // default provider is PM
        var gdtAnalysis = _gdtAnalysisPrizMetrik;
        // With the flag off, every check goes to PrizMetrik, whatever its type.
        if (DevFlags.Check(DevFlags.Flags.UseProviderSelection))
        {
            // PM's previously published on-device evaluator may have bugs in eval of circ/cyl/flat/straight, override default to use Garrolor's on-device evaluator
            if (primaryGDTCheck
                    is GDTCheckFlatness
                    or GDTCheckCylindricity
                    or GDTCheckCircularity
                    or GDTCheckStraightness
            )
            {
                gdtAnalysis = _gdtAnalysisGarrolorGDT;
            }
            // this is an override wired for testing/debugging, since its only called when the dev flag is set (see GDTSimulator.DebugParameters.xml for usage)
            // if a provider is chosen by name e.g. 'PrizMetrik', this will override the default and any other settings
            string? providerName = null;
            // A recognised name overrides the form-check routing above; an unrecognised, empty or
            // unset name leaves that choice in place.
            if (DevFlags.GetValue(DevFlags.Flags.ProviderName, ref providerName) &&
                !String.IsNullOrEmpty(providerName)
            )
            {
                if (String.Compare(providerName, "PrizMetrik", ignoreCase: true) == 0)
                {
                    gdtAnalysis = _gdtAnalysisPrizMetrik;
                }
                else if (String.Compare(providerName, "Garrolor", ignoreCase: true) == 0)
                {
                    gdtAnalysis = _gdtAnalysisGarrolorGDT;
                }
            }
        }

        return gdtAnalysis;
    }
    /// <summary>
    /// The whole call is delegated; only the provider choice and the timing log are added here.
    /// </summary>
    public GDTEvalAttempt EvaluateGDT(
        GDTCheck primaryGDTCheck
        , List<GDTCheck> relatedGDTChecks
        , UnitsProfile units
        , GDTEvaluationMethods evalMethod
        , string? owningFeatureName = null
    )
    {
        var gdtAnalysis = GetProvider(primaryGDTCheck);
        // debug tinkering:
        var sw = Stopwatch.StartNew();
        var gdtEvalResult = gdtAnalysis.EvaluateGDT(primaryGDTCheck, relatedGDTChecks, units, evalMethod, owningFeatureName);
        double elapsedMs = sw.Elapsed.TotalMilliseconds;
        // relatedGDTChecks may be null here; it is logged as 0 related checks.
        logger.Info($"eval: provider={gdtAnalysis.GetType().Name}, primary check={primaryGDTCheck.GetType().Name}, # related checks={relatedGDTChecks?.Count ?? 0}, time spent={elapsedMs} ms");
        // debug tinkering
        return gdtEvalResult;
    }

    public void SetTranslationProvider(ITranslate translate)
    {
        // Both providers get the same translator, so whichever one is picked later uses it.
        _gdtAnalysisPrizMetrik.SetTranslationProvider(translate);
        _gdtAnalysisGarrolorGDT.SetTranslationProvider(translate);
    }
    public void DumpProviderErrorStringsAsResx()
    {
        // Dumps from both providers, not just the one that would be picked for a given check.
        _gdtAnalysisPrizMetrik.DumpProviderErrorStringsAsResx();
        _gdtAnalysisGarrolorGDT.DumpProviderErrorStringsAsResx();
    }

}
public static class GDTAnalysisSelectorFactory
{
    // simple singleton
    private static readonly GDTAnalysisSelector Instance;
    public static IGDTAnalysis GetInstance()
    {
        return Instance;
    }
    /// <summary>
    /// The static constructor makes the instance once, on first access, and both providers are
    /// fetched then.
    /// </summary>
    static GDTAnalysisSelectorFactory()
    {
        Instance = new GDTAnalysisSelector();
    }
}
