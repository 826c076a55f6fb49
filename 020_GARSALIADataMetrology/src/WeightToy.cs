/*
 * Stores weights per Alignment for metrology toys and turns them into weight values on request.
 * The base toy keeps one overall weight per alignment, and the two concrete toys add linear and
 * angular weights or a component vector per alignment. Lookups for a sample alignment are
 * redirected to its control equivalent, and an alignment with no overall weight yields a default
 * value built with 1.0. Serialize writes the base dictionary first and each subclass dictionary
 * after it, dropping alignments with no building, and the reading constructors consume them in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("WeightToy_New", 0)]
public abstract class WeightToy : MetrologyBuildingToy
{
    /// <summary>
    /// Overall weight per alignment; the constructors and SetOverallWeight add or replace entries,
    /// so each alignment has at most one value.
    /// </summary>
    protected readonly Dictionary<Alignment, double> _overallWeights = [];

    protected WeightToy() { }

    protected WeightToy(Alignment alignment, double magWeight)
    {
        _overallWeights[alignment] = magWeight;
    }

    /// <summary>
    /// Entries are copied into this toy's own dictionary, so later changes to the source's
    /// dictionary do not show up here.
    /// </summary>
    protected WeightToy(WeightToy source)
    {
        foreach (var (alignment, weights) in source._overallWeights)
        {
            _overallWeights[alignment] = weights;
        }
    }

    /// <summary>
    /// Replaces the field with the dictionary read from the stream; it must be the first thing read
    /// after the base data, matching Serialize.
    /// </summary>
    protected WeightToy(BlurSerializer s) : base(s)
    {
        _overallWeights = s.ReadDictionaryObValue<Alignment, double>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteDictionaryObValue(FilterDisconnected(_overallWeights));
    }

    // alignments could arrive here from the Clipboard because they were copied with the weight toy.
    // we can't save them in metrology files because they're disconnected from the alignment
    // paste action.  can't solve it there because we don't know what to replace it with.  the
    // most we can do is drop them here to avoid throwing an exception
    protected Dictionary<Alignment, T> FilterDisconnected<T>(Dictionary<Alignment, T> dictionaryToFilter)
    {
        // Keeps only entries whose alignment still returns a building and builds a new dictionary,
        // so the stored dictionary itself is left unchanged.
        return dictionaryToFilter
            .Where(kvp => kvp.Key.GetBuilding() != null)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    public void SetOverallWeight(Alignment alignment, double weight)
    {
        _overallWeights[alignment] = weight;
    }
}

[Blur("WeightToyWithValue_New", 0)]
public abstract class WeightToyWithValue<TWeightValue> : WeightToy
    where TWeightValue : WeightValue
{
    /// <summary>
    /// Called only for alignments that have an overall weight, with that weight passed in.
    /// </summary>
    protected abstract TWeightValue CreateWeightValue(Alignment alignment, double overallWeight);

    public abstract void SetWeightValue(Alignment alignment, TWeightValue value);

    protected WeightToyWithValue() { }
    protected WeightToyWithValue(Alignment alignment, double magWeight) : base(alignment, magWeight) { }
    protected WeightToyWithValue(WeightToyWithValue<TWeightValue> source) : base(source) { }
    protected WeightToyWithValue(BlurSerializer s) : base(s) { }

    /// <summary>
    /// Example: a sample alignment whose control equivalent has overall weight 2 gets
    /// CreateWeightValue(control, 2); an alignment with no stored overall weight gets the default
    /// built with 1.0, even if the subclass holds component weights for it.
    /// </summary>
    public TWeightValue GetWeightValueOrDefault(Alignment align)
    {
        if (IsSampleAlignment(align, out var controlAlignment))
        {
            align = controlAlignment;
        }

        if (_overallWeights.TryGetValue(align, out var overallWeight))
        {
            return CreateWeightValue(align, overallWeight);
        }

        return WeightToyFactory.CreateDefault<TWeightValue>();
    }

    /// <summary>
    /// Succeeds only when this toy belongs to a MetrologyBuilding, the alignment has an
    /// SPCSampleNode on its first path to the root, and the equivalent cubby found for the
    /// alignment's holder in the control node's context holds an Alignment.
    /// </summary>
    private bool IsSampleAlignment(Alignment align, out Alignment controlAlignment)
    {
        if (GetBuilding() is MetrologyBuilding metrologyBuilding
            && align.GetFirstInstanceOfTypeInFirstPathToRoot<SPCSampleNode>() is not null)
        {
            // Takes the first child of the root whose data is an SPCControlNode; First throws
            // InvalidOperationException if the root has no such child.
            var controlLogicalNode =
                (SPCControlNode)metrologyBuilding.Root.Data.Children.First(c => c.Data is SPCControlNode).Data;
            if (metrologyBuilding.GetEquivalentCubbyForContext(align.GetFirstHolderOfMe(), controlLogicalNode)?.Data
                is Alignment alignment)
            {
                controlAlignment = alignment;
                return true;
            }
        }

        controlAlignment = null;
        return false;
    }
}

public static class WeightToyFactory
{
    /// <summary>
    /// Requires a constructor on TWeightValue that takes a single double, or
    /// Activator.CreateInstance throws; for WeightLinearAngularValue this yields weights 1.0, 1.0,
    /// 1.0.
    /// </summary>
    public static TWeightValue CreateDefault<TWeightValue>() where TWeightValue : WeightValue
    {
        return (TWeightValue)Activator.CreateInstance(typeof(TWeightValue), 1.0)!;
    }
}

[Blur("WeightToyLinearAngular_New", 0)]
public class WeightToyLinearAngular : WeightToyWithValue<WeightLinearAngularValue>
{
    /// <summary>
    /// Per-alignment linear weights; an alignment missing here or from the angular weights is
    /// treated as 1.0 by CreateWeightValue.
    /// </summary>
    private readonly Dictionary<Alignment, double> _linearWeights = [];
    private readonly Dictionary<Alignment, double> _angularWeights = [];

    public WeightToyLinearAngular()
    {
    }

    public WeightToyLinearAngular(Alignment alignment, double magWeight) : base(alignment, magWeight)
    {
    }

    /// <summary>
    /// Chains to the two-argument constructor first, so the overall weight is stored before the
    /// linear and angular weights.
    /// </summary>
    public WeightToyLinearAngular(Alignment alignment, double magWeight, double linWeight, double angWeight) : this(alignment, magWeight)
    {
        _linearWeights[alignment] = linWeight;
        _angularWeights[alignment] = angWeight;
    }

    public WeightToyLinearAngular(WeightToyLinearAngular source) : base(source)
    {
        foreach (var (alignment, value) in source._linearWeights)
        {
            _linearWeights[alignment] = value;
        }

        foreach (var (alignment, value) in source._angularWeights)
        {
            _angularWeights[alignment] = value;
        }
    }

    /// <summary>
    /// Reads overall, linear, then angular dictionaries, the same order Serialize writes them.
    /// </summary>
    protected WeightToyLinearAngular(BlurSerializer s) : base(s)
    {
        _linearWeights = s.ReadDictionaryObValue<Alignment, double>();
        _angularWeights = s.ReadDictionaryObValue<Alignment, double>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteDictionaryObValue(FilterDisconnected(_linearWeights));
        s.WriteDictionaryObValue(FilterDisconnected(_angularWeights));
    }

    /// <summary>
    /// Example: overall 2, a stored linear weight 0.5 and no angular entry give (2, 0.5, 1.0).
    /// </summary>
    protected override WeightLinearAngularValue CreateWeightValue(Alignment alignment, double overallWeight)
    {
        var linearWeight = _linearWeights.TryGetValue(alignment, out var linW) ? linW : 1.0;
        var angularWeight = _angularWeights.TryGetValue(alignment, out var angW) ? angW : 1.0;
        return new WeightLinearAngularValue(overallWeight, linearWeight, angularWeight);
    }

    /// <summary>
    /// Updates all three dictionaries under the same alignment, so a later lookup for it rebuilds
    /// the same value.
    /// </summary>
    public override void SetWeightValue(Alignment alignment, WeightLinearAngularValue value)
    {
        SetOverallWeight(alignment, value.OverallWeight);
        _linearWeights[alignment] = value.LinearWeight;
        _angularWeights[alignment] = value.AngularWeight;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(base.ToString());
        sb.Append(
            $" Linear Weights {string.Join(Environment.NewLine, _linearWeights.Select(kvp => $"{kvp.Key.Name}: {kvp.Value}"))}");
        sb.Append(
            $" Angular Weights {string.Join(Environment.NewLine, _angularWeights.Select(kvp => $"{kvp.Key.Name}: {kvp.Value}"))}");
        return sb.ToString();
    }
}

[Blur("WeightToyVector_New", 0)]
public class WeightToyVector : WeightToyWithValue<WeightVectorValue>
{
    /// <summary>
    /// Component weight vector per alignment; a missing entry falls back to new NVector3(1) in
    /// CreateWeightValue.
    /// </summary>
    private readonly Dictionary<Alignment, NVector3> _componentWeights = [];

    public WeightToyVector() { }

    public WeightToyVector(Alignment alignment, double magWeight) : base(alignment, magWeight) { }

    public WeightToyVector(Alignment alignment, double magWeight, NVector3 compWeights) : this(alignment, magWeight)
    {
        _componentWeights[alignment] = compWeights;
    }

    public WeightToyVector(Alignment alignment, NVector3 compWeights) : this(alignment, 1)
    {
        _componentWeights[alignment] = compWeights;
    }

    public WeightToyVector(WeightToyVector source) : base(source)
    {
        foreach (var (alignment, value) in source._componentWeights)
        {
            _componentWeights[alignment] = value;
        }
    }

    protected WeightToyVector(BlurSerializer s) : base(s)
    {
        _componentWeights = s.ReadDictionaryObValue<Alignment, NVector3>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteDictionaryObValue(FilterDisconnected(_componentWeights));
    }

    protected override WeightVectorValue CreateWeightValue(Alignment alignment, double overallWeight)
    {
        var weight = _componentWeights.TryGetValue(alignment, out var value) ? value : new NVector3(1);
        return new WeightVectorValue(overallWeight, weight);
    }

    /// <summary>
    /// Stores the overall weight in the base dictionary and the component vector here, both under
    /// the same alignment.
    /// </summary>
    public override void SetWeightValue(Alignment alignment, WeightVectorValue value)
    {
        SetOverallWeight(alignment, value.OverallWeight);
        _componentWeights[alignment] = value.ComponentWeights;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(base.ToString());
        sb.Append(
            $" Component Weights {string.Join(Environment.NewLine, _componentWeights.Select(kvp => $"{kvp.Key.Name}: {kvp.Value}"))}");
        return sb.ToString();
    }
}

[Blur("WeightLinearAngularValue", 0)]
public record WeightLinearAngularValue(double OverallWeight, double LinearWeight, double AngularWeight)
    : WeightValue(OverallWeight)
{
    /// <summary>
    /// Fills linear and angular weights with 1.0; this single-double constructor is the one
    /// WeightToyFactory.CreateDefault reaches.
    /// </summary>
    public WeightLinearAngularValue(double overallWeight) : this(overallWeight,  1.0, 1.0){}

    /// <summary>
    /// C# evaluates arguments left to right, so the three doubles are taken in order as overall,
    /// linear and angular weight, matching Serialize appending linear and angular after the base
    /// data.
    /// </summary>
    protected WeightLinearAngularValue(BlurSerializer s) : this(s.ReadDouble(), s.ReadDouble(), s.ReadDouble()) { }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(LinearWeight);
        s.Write(AngularWeight);
    }

    public override bool IsOne()
    {
        // Linear and angular weights count as one when within 1e-14 of 1, so 1 + 1e-15 still
        // passes; all three parts must pass.
        return base.IsOne()
               && LinearWeight.IsEqualWithinTolerance(1, 1e-14, false)
               && AngularWeight.IsEqualWithinTolerance(1, 1e-14, false);
    }

    public override bool IsZero()
    {
        if (base.IsZero()) //if parent is zero and you have a weight... well then, you're zero.
            return true;
        // Both must be exactly 0; linear 0 with angular 0.5 is not zero.
        return LinearWeight == 0 && AngularWeight == 0;
    }
}
