/*
 * Scalar length criterion built from a GDT check toy and a copy of its last evaluation results.
 * For dimension checks the nominal comes from a plus/minus tolerance and delta is actual minus
 * nominal. For other checks, once results exist, actual and delta both take the measured deviation
 * and nominal is 0. The check and results are serialized after the base values; schema version 1
 * changed the stored results type, and older data is converted on read. GetCriteriaTag maps each
 * check type to its Criteria tag.
 */
using GARSALIA.GDT;
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("CriteriaGDT", 1)]
public class CriteriaGDT : CriteriaLength
{
	#region Constructors
	
    public CriteriaGDT(GDTCheckToy check, GDTEvalAttempt? results, ICriteriaDouble criteriaInfo)
        : base(criteriaInfo.Id)
    {
        Check = check;
        Results = results;
        this.Set(criteriaInfo);
    }
    
    public bool NominalOverrideIsAnAngle => Check is GDTCheckAngularityToy
	    ;
    
    /// <summary>
    /// LastEvalResults is copied twice, once kept as Results and once used to derive the values, so
    /// the two are separate objects.
    /// </summary>
    public CriteriaGDT(GDTCheckToy check)
        : this(check, check.LastEvalResults?.MakeCopy(), ConvertEvalResultsToCriteria(check)) 
    {}
    #endregion

    /// <summary>
    /// Example for a non-dimension check whose results report a deviation of 0.03: Actual and Delta
    /// become 0.03 and Nominal becomes 0. With no results, all three stay null.
    /// </summary>
    private static ICriteriaDouble ConvertEvalResultsToCriteria(GDTCheckToy check)
    {
	    CriteriaLength result = new(CreateCriteriaId(check));
	    var take = check.LastEvalResults?.MakeCopy();

	    if (check is GDTCheckDimensionToy dimCheckToy)
	    {
		    ModifyIfDimesionEval(dimCheckToy, result, take);
		    return result;
	    }

	    if (take is not null)
	    {
		    if (take.HasMeasuredDeviation(out var positiveDev))
		    {
			    result.Delta = positiveDev;
			    result.Actual = positiveDev;
		    }

		    result.Nominal = 0;
	    }

	    return result; 
    }

    public static CriteriaId CreateCriteriaId(GDTCheckToy check)
    {
	    return new CriteriaId(check.Name, check.GetCriteriaTag(), check.SerialNumber);
    }

    /// <summary>
    /// Example: nominal 10.0 and a measured 10.02 give Actual 10.02 and Delta about 0.02. Without a
    /// plus/minus tolerance, Nominal keeps its prior value, and when that is null Delta is left
    /// unset.
    /// </summary>
    protected static void ModifyIfDimesionEval(GDTCheckDimensionToy dimCheckToy, CriteriaLength critDouble, GDTEvalAttempt? results)
    {
        if (dimCheckToy.Tolerance is GDTDimensionTolPlusMinus dimTol)
        {
            critDouble.Nominal = dimTol.Nominal;
        }

        if (results is not null && results.HasMeasuredDeviation(out var positiveDev))
        {
            critDouble.Actual = positiveDev;
            if (critDouble.Nominal.HasValue)
            {
			    critDouble.Delta = positiveDev - critDouble.Nominal;
            }
        }
    }

    #region Serialization
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Check);
		s.Write(Results);
	}

    protected CriteriaGDT(BlurSerializer s)
        : base(s)
    {
        Check = (GDTCheckToy)s.ReadObject()!;
        // Data saved with schema 0 holds the older results type, which is converted; newer data
        // reads GDTEvalAttempt directly.
        if (s.GetSavedSchema<CriteriaGDT>(this) < 1)
        {
            var oldResults = (GDTResults_old?)s.ReadObject();
            Results = oldResults?.Convert();
        } else
        {
            Results = (GDTEvalAttempt?)s.ReadObject();
        }
	}
    /// <summary>
    /// Results are copied with MakeCopy, while Check is shared with rhs.
    /// </summary>
    public CriteriaGDT(CriteriaGDT rhs)
        : base(rhs)
    {
        Results = rhs?.Results?.MakeCopy();
        Check = rhs!.Check;
	}
    #endregion

	public GDTCheckToy Check { get; }
    public GDTEvalAttempt? Results { get; }
    
    /// <summary>
    /// Null when there are no results or the status is NotCalculated; otherwise true only for
    /// Passed.
    /// </summary>
    public bool? DidPass => Results?.GetStatus() is {} status && status != GDTResults_old.Status.NotCalculated ? status == GDTResults_old.Status.Passed : null;

	#region ICriteriaIsity implementation

	/// <summary>
	/// A check with its own tolerance wins even if it is also a dimension check. A dimension check
	/// without one is wrapped in an adapter, and any other check throws NotSupportedException.
	/// </summary>
	public ISetHighTolerance GetTolerance()
    {
        if (Check is IToyWithTolerance cts)
            return cts.GetTolerance();
        if (Check is GDTCheckDimensionToy dimToy)
            return new GdtTolerancedCriteriaDouble.GDTCheckDimensionToleranceAdapter(dimToy);
        throw new NotSupportedException();
	}

	public string WarningMessages => Results?.WarningMessages ?? string.Empty;
	#endregion

	/// <summary>
	/// Only requires rhs to be a CriteriaGDT; Check and Results are not compared, so equality rests
	/// on the base values and id.
	/// </summary>
	protected override bool IsEqual(CriteriaBase obj)
    {
        if (obj is not CriteriaGDT rhs) return false;
		return base.IsEqual(obj);
    }

	public override ITolerancedCriteriaDouble CreateTolerancedCriteriaDouble()
	{
		return new GdtTolerancedCriteriaDouble(this);
	}

	public override string ToString()
    {
        return $"{base.ToString()}, {nameof(Check)}: {Check}, {nameof(Results)}: {Results}";
    }
}

public static class CriteriaGDTExtensions
{
	/// <summary>
	/// Switch arms are tested top to bottom and the first type match wins; any unlisted check type
	/// yields Criteria.None.
	/// </summary>
	public static Criteria GetCriteriaTag(this GDTCheckToy checkToy)
	{
		return checkToy switch
		{
			GDTCheckFlatnessToy _ => Data.Metrology.Criteria.GDTFlatness,
			GDTCheckCircularityToy _ => Data.Metrology.Criteria.GDTCircularity,
			GDTCheckCylindricityToy _ => Data.Metrology.Criteria.GDTCylindricity,
			GDTCheckStraightnessToy _ => Data.Metrology.Criteria.GDTStraightness,
			GDTCheckLineProfileToy _ => Data.Metrology.Criteria.GDTLineProfile,
			GDTCheckSurfaceProfileToy _ => Data.Metrology.Criteria.GDTSurfaceProfile,
			GDTCheckPerpendicularityToy _ => Data.Metrology.Criteria.GDTPerpendicularity,
			GDTCheckParallelismToy _ => Data.Metrology.Criteria.GDTParallelism,
			GDTCheckAngularityToy _ => Data.Metrology.Criteria.GDTAngularity,
			GDTCheckTruePositionToy _ => Data.Metrology.Criteria.GDTTruePosition,
			GDTCheckSymmetryToy _ => Data.Metrology.Criteria.GDTSymmetry,
			GDTCheckCircularRunoutToy _ => Data.Metrology.Criteria.GDTCircularRunout,
			GDTCheckTotalRunoutToy _ => Data.Metrology.Criteria.GDTTotalRunout,
			GDTCheckConcentricityToy _ => Data.Metrology.Criteria.GDTConcentricity,
			GDTCheckDiameterToy _ => Data.Metrology.Criteria.GDTDiameter,
			GDTCheckRadiusToy _ => Data.Metrology.Criteria.GDTRadius,
			GDTCheckWidthToy _ => Data.Metrology.Criteria.GDTWidth,
			GDTCheckCompositeTruePositionToy _ => Data.Metrology.Criteria.GDTCompositeTruePosition,
			GDTCheckCompositeSurfaceProfileToy _ => Data.Metrology.Criteria.GDTCompositeSurfaceProfile,
			GDTCheckCompositeLineProfileToy _ => Data.Metrology.Criteria.GDTCompositeLineProfile,
			_ => Data.Metrology.Criteria.None,
		};

	}
}
