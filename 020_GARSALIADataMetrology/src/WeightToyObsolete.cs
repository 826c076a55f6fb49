/*
 * Legacy weight toys that hold a single overall weight, plus either a component vector or linear
 * and angular weights, for every alignment they apply to. They are read from older files, tested
 * against one and zero, and turned into the per-alignment toys by copying the same value onto each
 * alignment in a given list. Each reading constructor consumes the base overall weight first and
 * its own fields after it, in the order Serialize writes them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("WeightToy", 0)]
[Obsolete]
public abstract class WeightToy_Old : MetrologyBuildingToy
{
    /// <summary>
    /// Starts at 1, so IsOne holds for a toy built with no weight.
    /// </summary>
    private double overallWeight = 1;

    protected WeightToy_Old(BlurSerializer s) : base(s)
    {
        overallWeight = s.ReadDouble();
    }

    protected WeightToy_Old()
    {
    }

    protected WeightToy_Old(WeightToy_Old source)
    {
        Set(source);
    }

    protected WeightToy_Old(double magWeight)
    {
        OverallWeight = magWeight;
    }

    public double OverallWeight
    {
        get => overallWeight;
        set => overallWeight = value;
    }


    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(overallWeight);
    }

    /// <summary>
    /// Tolerance check: 1 + 1e-15 counts as one, while 1.001 does not.
    /// </summary>
    public virtual bool IsOne()
    {
        return overallWeight.IsEqualWithinTolerance(1, 1e-14, false);
    }

    /// <summary>
    /// Exact comparison, unlike IsOne, so 1e-20 is not zero.
    /// </summary>
    public virtual bool IsZero()
    {
        return overallWeight == 0;
    }

    /// <summary>
    /// Copies only the overall weight; subclass Set overloads call this and then copy their own
    /// fields.
    /// </summary>
    public void Set(WeightToy_Old source)
    {
        OverallWeight = source.overallWeight;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($"Overall Weight: {overallWeight}");
        return sb.ToString();
    }
}

[Blur("WeightToyVector", 1)]
[Obsolete]
public class WeightToyVector_Old : WeightToy_Old
{
    /// <summary>
    /// Starts as new NVector3(1) unless a constructor or the stream replaces it.
    /// </summary>
    private NVector3 componentWeights = new(1);

    protected WeightToyVector_Old(BlurSerializer s) : base(s)
    {
        var schema = s.GetSavedSchema<WeightToyVector_Old>(this);
        // Schema below 1 stored the vector in a legacy layout; later files use the generic reader,
        // matching the Write in Serialize.
        componentWeights = schema < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
    }

    public WeightToyVector_Old()
    {
    }

    public WeightToyVector_Old(WeightToyVector_Old source)
    {
        Set(source);
    }

    public WeightToyVector_Old(double magWeight)
    {
        OverallWeight = magWeight;
    }

    public WeightToyVector_Old(double magWeight, NVector3 compWeights)
    {
        OverallWeight = magWeight;
        componentWeights = compWeights;
    }

    public NVector3 ComponentWeights
    {
        get => componentWeights;
        set => componentWeights = value;
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(componentWeights);
    }

    public override bool IsOne()
    {
        return componentWeights.IsOne() && base.IsOne();
    }

    public override bool IsZero()
    {
        // An overall weight of zero makes the toy zero whatever its components hold.
        if (base.IsZero()) return true;
        return componentWeights.IsZero();
    }

    public void Set(WeightToyVector_Old source)
    {
        base.Set(source);
        componentWeights = source.componentWeights;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(base.ToString());
        sb.Append($" Component Weights ({componentWeights}) ");
        return sb.ToString();
    }

    /// <summary>
    /// Every alignment in the list gets the same overall weight and component vector; an empty list
    /// yields a toy with no entries, whose lookups then return the default value.
    /// </summary>
    public WeightToyVector ConvertToNewWeightToyType(List<Alignment> alignments)
    {
        var overallWeightToy = new WeightToyVector();
        foreach (var alignment in alignments)
        {
            overallWeightToy.SetWeightValue(alignment, new WeightVectorValue(OverallWeight, ComponentWeights));
        }

        return overallWeightToy;
    }
}

[Blur("WeightToyLinearAngular", 0)]
[Obsolete]
public class WeightToyLinearAngular_Old : WeightToy_Old
{
    /// <summary>
    /// Both start at 1, matching the fallback the new toy uses for missing entries.
    /// </summary>
    private double linearWeight = 1;
    private double angularWeight = 1;

    /// <summary>
    /// Read after the base overall weight, linear before angular, as Serialize writes them.
    /// </summary>
    protected WeightToyLinearAngular_Old(BlurSerializer s) : base(s)
    {
        linearWeight = s.ReadDouble();
        angularWeight = s.ReadDouble();
    }

    public WeightToyLinearAngular_Old()
    {
    }

    public WeightToyLinearAngular_Old(WeightToyLinearAngular_Old source)
    {
        Set(source);
    }

    public WeightToyLinearAngular_Old(double magWeight)
    {
        OverallWeight = magWeight;
    }

    public WeightToyLinearAngular_Old(double magWeight, double linWeight, double angWeight)
    {
        OverallWeight = magWeight;
        LinearWeight = linWeight;
        AngularWeight = angWeight;
    }

    /// <summary>
    ///     The linear weight.
    /// </summary>
    public double LinearWeight
    {
        get => linearWeight;
        set => linearWeight = value;
    }

    /// <summary>
    ///     The angular weight in the error space.
    /// </summary>
    public double AngularWeight
    {
        get => angularWeight;
        set => angularWeight = value;
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(linearWeight);
        s.Write(angularWeight);
    }

    /// <summary>
    ///     Am I a trivial WeightToy?  true says I am, false says I'm special and might have weights.
    /// </summary>
    public override bool IsOne()
    {
        return base.IsOne() && linearWeight.IsEqualWithinTolerance(1, 1e-14, false) &&
               angularWeight.IsEqualWithinTolerance(1, 1e-14, false);
    }

    public override bool IsZero()
    {
        if (base.IsZero()) //if parent is zero and you have a weight... well then, you're zero.
            return true;
        // For a nonzero overall weight both must be exactly 0; linear 0 with angular 0.5 is not
        // zero.
        return LinearWeight == 0 && AngularWeight == 0;
    }

    public void Set(WeightToyLinearAngular_Old source)
    {
        base.Set(source);
        LinearWeight = source.LinearWeight;
        AngularWeight = source.AngularWeight;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(base.ToString());
        sb.Append($" Linear Weight {LinearWeight}, Angular Weight {AngularWeight}");
        return sb.ToString();
    }

    /// <summary>
    /// The same value is copied to each listed alignment, as in the vector toy's conversion; a
    /// repeated alignment simply overwrites with that same value.
    /// </summary>
    public WeightToyLinearAngular ConvertToNewWeightToyType(List<Alignment> alignments)
    {
        var overallWeightToy = new WeightToyLinearAngular();
        foreach (var alignment in alignments)
        {
            overallWeightToy.SetWeightValue(alignment,
                new WeightLinearAngularValue(OverallWeight, LinearWeight, AngularWeight));
        }

        return overallWeightToy;
    }

    /// <summary>
    /// Builds one value without binding it to any alignment.
    /// </summary>
    public WeightLinearAngularValue ConvertToNewWeightValue()
    {
        return new WeightLinearAngularValue(OverallWeight, LinearWeight, AngularWeight);
    }
}
