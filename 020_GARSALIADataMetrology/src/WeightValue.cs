/*
 * Serializable weight for fitting residuals, holding a single overall weight.
 */
using GARSALIA.Core;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology;

[Blur("WeightValue")]
public abstract record WeightValue(double OverallWeight) : IResidualsWeights
{
    
    protected WeightValue(BlurSerializer s) : this(s.ReadDouble())
    {
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(OverallWeight);
    }

    /// <summary>
    /// One is checked within tolerance, but zero is an exact comparison, so a tiny nonzero weight
    /// is not zero.
    /// </summary>
    public virtual bool IsOne()
    {
        return OverallWeight.IsEqualWithinTolerance(1);
    }

    public virtual bool IsZero()
    {
        return OverallWeight == 0;
    }

    public double GetOverallWeight()
    {
        return OverallWeight;
    }
}
