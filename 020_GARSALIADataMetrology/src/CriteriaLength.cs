/*
 * Scalar criterion whose IsRepresenting reports lengths; it adds constructors and factories for
 * custom criteria that carry a fresh Guid in their id.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("CriteriaLength", 0)]
public class CriteriaLength : CriteriaDouble
{
    #region Constructors
    
    public CriteriaLength(Criteria criteria = Data.Metrology.Criteria.None)
        : base(new CriteriaId(criteria))
    {
    }

    public CriteriaLength(CriteriaId id)
        : base(id)
    {
    }
    
    public CriteriaLength(ICriteriaDouble source)
        : base(source)
    {
    }
    #endregion

    #region OObjectBlur
    protected CriteriaLength(BlurSerializer s)
        : base(s)
    {
    }
    #endregion

    /// <summary>
    /// Each call builds a new id tagged CustomLength with a new Guid and starts with Nominal and
    /// Actual at 0.
    /// </summary>
    public static CriteriaLength CreateCustom(string? name = null)
    {
        CriteriaLength result = new CriteriaLength(new CriteriaId(name, Criteria.CustomLength, Guid.NewGuid()))
        {
            Nominal = 0, Actual = 0
        };
        
        return result;
    }
    
    /// <summary>
    /// Reuses the existing name but gets a new Guid, then overwrites the zero nominal and actual
    /// with the existing values.
    /// </summary>
    public static CriteriaLength CreateCustom(CriteriaLength existingCriteria)
    {
        CriteriaLength result = CreateCustom(existingCriteria.Id.Name);
        SetupCustom(existingCriteria, result);
        return result;
    }

    public override CriteriaIsRepresenting IsRepresenting => CriteriaIsRepresenting.Lengths;
}
