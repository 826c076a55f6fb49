using GARSALIA.Core;


namespace GARSALIA.GDT;

public interface IGDTAnalysis
{
	/// <summary>
	/// This evaluates a primary check against its related checks using one evaluation method per
	/// call; the feature name is optional.
	/// </summary>
	GDTEvalAttempt EvaluateGDT(GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, UnitsProfile units, GDTEvaluationMethods evalMethod, string owningFeatureName = null);
    void SetTranslationProvider(ITranslate translate);
    void DumpProviderErrorStringsAsResx();
}

public interface IHaveGDTIndicators
{
    List<GDTIndicator> Indicators { get; set; }
}

public interface IHaveGDTZoneType
{
    List<GDTZoneType> AvailableZoneTypes { get; }
    GDTZoneType GDTZoneType { get; set; }
}

public interface IHaveProjectedZone
{
    /// <summary>
    /// There will be an error if the projected zone thickness is zero; non-null and positive is an ok value
    /// (pResultAttributes->set_projectedToleranceZone(m_ProjectedZone??-1)).
    /// </summary>
    double? ProjectedZone { get; set; }
    /// <summary>
    /// This offset is used only together with ProjectedZone.
    /// </summary>
    double? ProjectedZoneOffsetDistance { get; set; }
}

public interface ICombinationSpecificationElement
{
    /// <summary>
    /// Holds the elements of an ISO combination specification.
    /// </summary>
    IList<ISOCombinationSpecification.Element> CombinationElements { get; set; }
}
