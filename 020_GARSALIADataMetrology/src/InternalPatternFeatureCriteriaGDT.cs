/*
 * Criterion for one feature inside a GDT pattern check; the constructor is private, so instances
 * are made through Create.
 */
using GARSALIA.Data.Framework;
using GARSALIA.GDT;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("InternalPatternFeatureCriteriaGDT", 0)]
public class InternalPatternFeatureCriteriaGDT : CriteriaGDT
{
    /// <inheritdoc />
    private InternalPatternFeatureCriteriaGDT(GDTCheckToy parentCheckToy, GDTEvalAttempt? results, ICriteriaDouble criteriaDouble)
        : base(parentCheckToy, results, criteriaDouble)
    { }

    /// <summary>
    /// The id is derived from the feature name and the parent check. A GDTEval with a measured
    /// deviation sets Actual and Delta but leaves Nominal null. Otherwise a dimension parent fills
    /// the values through ModifyIfDimesionEval, and in any other case all values stay null.
    /// </summary>
    public static InternalPatternFeatureCriteriaGDT Create(string name, GDTCheckToy parentCheckToy, GDTEvalAttempt? results)
    { 
        CriteriaLength criteriaDouble = new(CriteriaId.CreateConsistentGuidToString(name, parentCheckToy));
        
        if (results is GDTEval gdt && gdt.HasMeasuredDeviation(out var positiveDev))
        {
			criteriaDouble.Delta = positiveDev;
			criteriaDouble.Actual = positiveDev;
		}
        else if (parentCheckToy is GDTCheckDimensionToy dimCheckToy)
        {
            ModifyIfDimesionEval(dimCheckToy, criteriaDouble, results);
        }


		return new InternalPatternFeatureCriteriaGDT(parentCheckToy, results, criteriaDouble);
    }
    
    #region IOObjectBlur implementation
	/// <inheritdoc />
	public InternalPatternFeatureCriteriaGDT(InternalPatternFeatureCriteriaGDT i) : base(i) { }
	/// <inheritdoc />
	protected InternalPatternFeatureCriteriaGDT(BlurSerializer s) : base(s) { }
	#endregion
}
