/*
 * GDT criterion for a pattern check that also carries one criterion per feature evaluation, each
 * built from an evaluation attempt and its feature name.
 */
using GARSALIA.GDT;

using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("PatternCriteriaGDT", 0)]
public class PatternCriteriaGDT : CriteriaGDT, IPatternCriteriaGDT
{
    public List<CriteriaGDT> FeatureEvaluations { get; }
    /// <inheritdoc />
    private PatternCriteriaGDT(GDTCheckToy check, List<CriteriaGDT> featureEvaluations)
        : base(check)
    {
        FeatureEvaluations = featureEvaluations;
    }
    
    /// <summary>
    /// The copy shares the same FeatureEvaluations list instance and rebuilds its own values from
    /// the check.
    /// </summary>
    public PatternCriteriaGDT(PatternCriteriaGDT p) : this(p.Check, p.FeatureEvaluations)
    { }

    /// <summary>
    /// Materialises the features immediately, one per attempt in input order.
    /// </summary>
    public static PatternCriteriaGDT Create(GDTCheckToy check, List<GDTEvalAttempt> lastPatternEvalResults)
    {
        var features = lastPatternEvalResults.Select(e => InternalPatternFeatureCriteriaGDT.Create(e.AssociatedFeatureName!, check, e));
        return new PatternCriteriaGDT(check, new List<CriteriaGDT>(features));
    }

    protected PatternCriteriaGDT(BlurSerializer s) : base(s)
    {
        // Read after the base data, matching the order in Serialize.
        FeatureEvaluations = s.ReadObjectList<CriteriaGDT>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteObjects(FeatureEvaluations);
    }

    /// <summary>
    /// Wraps each feature's toleranced form alongside the pattern's own.
    /// </summary>
    public override ITolerancedCriteriaDouble CreateTolerancedCriteriaDouble()
    {
        return new PatternGdtTolerancedCriteriaDouble(this, FeatureEvaluations.Select(f => f.CreateTolerancedCriteriaDouble()).ToList());
    }
}
