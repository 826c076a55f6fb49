/*
 * Weight with an overall factor and one weight per vector component. It serializes the overall
 * weight before the components.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("WeightVectorValue")]
public record WeightVectorValue(double OverallWeight, NVector3 ComponentWeights) : WeightValue(OverallWeight)
{
    public WeightVectorValue(double overallWeight) : this(overallWeight, new NVector3(1))
    {
    }
    /// <summary>
    /// The read order matches Serialize: the base's overall weight first, then the component
    /// vector.
    /// </summary>
    protected WeightVectorValue(BlurSerializer s) : this(s.ReadDouble(), s.Read<NVector3>())
    {
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(ComponentWeights);
    }

    /// <summary>
    /// One only when the components are within tolerance of (1, 1, 1) and the overall weight is
    /// one.
    /// </summary>
    public override bool IsOne()
    {
        return ComponentWeights.IsEqualWithinTolerance(new NVector3(1, 1, 1)) && base.IsOne();
    }

    /// <summary>
    /// Zero when either the overall weight is exactly zero or the component vector is zero.
    /// </summary>
    public override bool IsZero()
    {
        if (base.IsZero())
        {
            return true;
        }

        return ComponentWeights.IsZero();
    }
}
