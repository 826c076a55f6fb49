/*
 * Defines id sets for Cartesian and cylindrical components, plus a criterion whose nominal, actual
 * and delta are 3-D vectors that start as NVector3.Invalid. The vector criterion is serialized as
 * base data followed by nominal, actual and delta, and is read back in the same order. Component
 * extraction first maps the vector into a given frame, then hands the mapped copy and the caller's
 * id set to the component routines.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

public class ComponentIds 
{
	//If any of the following are null, they should not be asked for by the program
    public CriteriaId X { get; init; }
    public CriteriaId Y { get; init; }
    public CriteriaId Z { get; init; }
    public CriteriaId Mag { get; init; }

    /// <summary>
    /// Fills all four ids with the center tags.
    /// </summary>
    public static ComponentIds CreateCenter()
    {
        return new ComponentIds
        {
            X = new CriteriaId(Criteria.CenterX),
            Y = new CriteriaId(Criteria.CenterY),
            Z = new CriteriaId(Criteria.CenterZ),
            Mag = new CriteriaId(Criteria.CenterMag),
        };
    }
}

public class CylindricComponentIds
{
    //If any of the following are null it's fine, they should not be asked for by the program
    public CriteriaId R { get; init; }
    public CriteriaId Theta { get; init; }
    public CriteriaId Z { get; init; }
    public CriteriaId Mag { get; init; }
    
    /// <summary>
    /// Only R and Theta are set; Z and Mag keep their default value.
    /// </summary>
    public static CylindricComponentIds CreateCenter()
    {
        return new CylindricComponentIds()
        {
            R = new CriteriaId(Criteria.CenterR), 
            Theta = new CriteriaId(Criteria.CenterTheta),
        };
    }
}

[Blur("CriteriaNVector", 0)]
public partial class CriteriaNVector : CriteriaBase
{
    /// <summary>
    /// Invalid marks a missing vector; MapToFrame transforms only the values whose IsValid check
    /// passes.
    /// </summary>
    private NVector3 nominal = NVector3.Invalid;
    public NVector3 Nominal { get => nominal; set => nominal = value; }
    
    private NVector3 actual = NVector3.Invalid;
    public NVector3 Actual { get => actual; set => actual = value; }
    private NVector3 delta = NVector3.Invalid;
    public NVector3 Delta { get => delta; set => delta = value; }

    public CriteriaNVector(Criteria criteria = Criteria.None)
        : base(criteria)
    {
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(nominal);
        s.Write(actual);
        s.Write(delta);
    }

    protected CriteriaNVector(BlurSerializer s)
        : base (s)
    {
        nominal = s.Read<NVector3>();
        actual = s.Read<NVector3>();
        delta = s.Read<NVector3>();
    }

    /// <summary>
    /// Copies all three vectors; the base receives the source for its own part.
    /// </summary>
    public CriteriaNVector(CriteriaNVector source)
        : base(source)
    {
        this.Nominal = source.Nominal;
        this.Actual = source.Actual;
        this.Delta = source.Delta;
    }

    public void GetComponentCriteriaInFrame(NTransform frameOfReference, ComponentIds ids,
        out CriteriaLength x, out CriteriaLength y, out CriteriaLength z, out CriteriaLength mag )
    {
	    CriteriaNVector mapped = this.MapToFrame(frameOfReference);
	    mapped.GetComponentCriteria(ids, out x, out y, out z, out mag);
    }

    public void GetComponentCriteriaCylindricInFrame(NTransform frameOfReference, CylindricComponentIds ids,
        out CriteriaLength r, out CriteriaAngle theta, out CriteriaLength z, out CriteriaLength mag)
    {
	    CriteriaNVector mapped = this.MapToFrame(frameOfReference);
	    mapped.GetComponentCriteriaCylindric(ids, out r, out theta, out z, out mag);
    }

    /// <summary>
    /// Applies !frameOfReference to Nominal and to Actual, each only when valid, so invalid ones
    /// stay Invalid. The result is a new criterion with the default Criteria.None id, and its Delta
    /// stays Invalid because it is not mapped.
    /// </summary>
    public CriteriaNVector MapToFrame(NTransform frameOfReference)
    {
        NTransform mapFromFrame = !frameOfReference;

        CriteriaNVector result = new CriteriaNVector();
        if (Nominal.IsValid())
        {
            result.Nominal = mapFromFrame * Nominal;
        }
        if (Actual.IsValid())
        {
            result.Actual = mapFromFrame * Actual;
        }

        return result;
    }

    /// <summary>
    /// Equal only when rhs is a CriteriaNVector, the base comparison passes and all three vectors
    /// match within tolerance.
    /// </summary>
    protected override bool IsEqual(CriteriaBase obj)
    {
        if (obj is not CriteriaNVector rhs) return false;
        if (!base.IsEqual(obj)) return false;
        return rhs.Actual.IsEqualWithinTolerance(Actual) && rhs.Nominal.IsEqualWithinTolerance(Nominal) && rhs.Delta.IsEqualWithinTolerance(Delta);
    }
}
