/*
 * Describes the interval of nominal values that a tolerance row applies to, with optional low and
 * high bounds. The base class stores the nullable bounds, serializes them, exports them as a
 * two-value CSV and converts them in place. By default a value counts as inside when Low <= value
 * < High, where a missing bound reads as the smallest or largest double. The subclasses fix which
 * bounds exist (both, only high, only low, or neither) and override the range test to match.
 */
namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

using System;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

[Blur("NominalRangeBase")]
public abstract class NominalRangeBase : INominalRange
{
    private double? _low;
    private double? _high;

    protected NominalRangeBase(BlurSerializer s)
    {
        _low = s.ReadNullable<double>();
        _high = s.ReadNullable<double>();
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(_low);
        s.Write(_high);
    }

    public void ConvertToDesiredUnits(Func<double, double> convert)
    {
        // Null bounds stay null, so open ends remain open after unit conversion.
        if (_low != null)
            _low = convert(_low.Value);
        if (_high != null)
            _high = convert(_high.Value);
    }

    public double Low => _low ?? double.MinValue;

    public double High => _high ?? double.MaxValue;

    protected NominalRangeBase(double? low, double? high)
    {
        SetLowHigh(low, high);
    }

    public NominalRangeBase(NominalRangeBase n) : this(n._low, n._high)
    {
    }

    private void SetLowHigh(double? low, double? high)
    {
        // A lifted comparison is false when either side is null, so only two present bounds with
        // low above high throw: (6, 3) throws, (null, 3) does not.
        if (low > high)
            throw new InvalidOperationException();

        _low = low;
        _high = high;
    }

    public virtual bool ValueInRange(double value)
    {
        // Half-open: for the range 3 to 6, the value 3 is inside and 6 falls to the next row.
        return value >= Low && value < High;
    }

    /// <summary>
    /// Raw nullable bounds, so open ends export as nulls.
    /// </summary>
    private double?[] DeviationRange => new[] { _low, _high };

    public double?[] GetCSV()
    {
        return DeviationRange;
    }

    public void SetFromCSV(double?[] csv)
    {
        const int numInNewDevRange = 2;

        if (csv.Length != numInNewDevRange)
            throw new InvalidOperationException();

        SetLowHigh(csv[0], csv[1]);
    }

    private bool Equals(NominalRangeBase other)
    {
        return _low.Equals(other._low) && _high.Equals(other._high);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals((NominalRangeBase) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (_low.GetHashCode() * 397) ^ _high.GetHashCode();
        }
    }
}

[Blur("NominalRange")]
public class NominalRange : NominalRangeBase
{
    public NominalRange(double? low, double? high) : base(low, high)
    {
    }

    public NominalRange(NominalRange n) : base(n)
    {
    }

    protected NominalRange(BlurSerializer s) : base(s)
    {
    }
}

[Blur("UpToValue")]
public class UpToValue : NominalRangeBase
{
    public UpToValue(double high) : base(null, high)
    {
    }

    public UpToValue(UpToValue u) : base(u)
    {
    }
    protected UpToValue(BlurSerializer s) : base(s)
    {
    }

    /// <summary>
    /// Only the upper bound is tested; UpToValue(3) accepts 2.99 but not 3.
    /// </summary>
    public override bool ValueInRange(double value) => ValueIsLessThanHigh(value);
    private bool ValueIsLessThanHigh(double value) => value < High;
}

[Blur("OverValue")]
public class OverValue : NominalRangeBase
{
    public OverValue(double low) : base(low, null)
    {
    }

    public OverValue(OverValue o) : base(o)
    {
    }
    protected OverValue(BlurSerializer s) : base(s)
    {
    }

    public override bool ValueInRange(double value) => ValueIsEqualOrGreaterThanLow(value);
    private bool ValueIsEqualOrGreaterThanLow(double value) => value >= Low;
}

[Blur("AllValues")]
public class AllValues : NominalRangeBase
{
    /// <summary>
    /// Stores the extreme doubles rather than nulls, so its CSV holds those two numbers; the range
    /// test ignores them and accepts every value.
    /// </summary>
    public AllValues() : base(double.MinValue, double.MaxValue)
    {
    }

    public AllValues(AllValues a) : base(a)
    {
    }
    protected AllValues(BlurSerializer s) : base(s)
    {
    }

    public override bool ValueInRange(double a) => true;
}
