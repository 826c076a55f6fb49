/*
 * Stores a named double with an inclusive min/max range and a default, and checks the range
 * whenever value is set. The four numbers go to a Blur stream in the same order the serializer
 * constructor reads them. Instances come from the CreateForInternalUse factory or from subclass
 * constructors. Wrapping types with units call Scale to rewrite all four numbers at once.
 */
using System;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[DebuggerDisplay("{_name}, {value}")]
[Blur("ActionParamRangedDouble")]
public class ActionParamRangedDouble : InstrumentActionParameter, IActionParamDoubleWithRange
{
    private double _value;
    private double _minRange;
    private double _maxRange;
    private double _defaultValue;

    /// <summary>
    /// Public entry to the protected constructor; neither checks that the initial value lies within
    /// the range.
    /// </summary>
    public static ActionParamRangedDouble CreateForInternalUse(string name, double value, double minRange, double maxRange, double? defaultValue = null)
    {
        return new ActionParamRangedDouble(name, value, minRange, maxRange, defaultValue);
    }
    
    protected ActionParamRangedDouble(string name, double value, double minRange, double maxRange, double? defaultValue = null) : base(name)
    {
        _value = value;
        // A null default falls back to the initial value; value 3 with no default gives default 3.
        _defaultValue = defaultValue ?? value;
        _minRange = minRange;
        _maxRange = maxRange;
    }

    protected ActionParamRangedDouble(IActionParamDoubleWithRange actionParam) : base(actionParam)
    {
        _value = actionParam.value;
        _defaultValue = actionParam.defaultValue;
        _minRange = actionParam.MinRange;
        _maxRange = actionParam.MaxRange;
    }
    
    public override void SetEqualTo(IActionParameter input)
    {
        // Accepts this class and its subclasses; any other input is ignored.
        if (input is not ActionParamRangedDouble item)
            return;
        
        base.SetEqualTo(input);
        
        this._value = item._value;
        this._minRange = item._minRange;
        this._maxRange = item._maxRange;
        this._defaultValue = item._defaultValue;
    }

    /// <summary>
    /// The order value, min, max, default must stay in step with the serializer constructor below.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_value);
        s.Write(_minRange);
        s.Write(_maxRange);
        s.Write(_defaultValue);
    }
    
    protected ActionParamRangedDouble(BlurSerializer s) : base(s)
    {
        _value = s.ReadDouble();
        _minRange = s.ReadDouble();
        _maxRange = s.ReadDouble();
        _defaultValue = s.ReadDouble();
    }

    public double value
    {
        get => _value;
        // If the range check throws, both the field update and the change notification are
        // skipped.
        set
        {
            SetValue(value);
            OnPropertyChanged("value");
        }
    }

    private void SetValue(double newValue)
    {
        bool LessThanMin() => newValue < _minRange;
        bool GreaterThanMax() => newValue > _maxRange;
        
        // Bounds are inclusive: with range 0 to 10, 10 is accepted and 10.5 throws
        // ArgumentOutOfRangeException.
        if (LessThanMin() || GreaterThanMax())
        {
            throw new ArgumentOutOfRangeException($"value: {newValue} is not in range.. minRange: {_minRange}, maxRange: {_maxRange}");
        }

        _value = newValue;
    }

    public double MinRange => _minRange;
    public double MaxRange => _maxRange;
    public double defaultValue => _defaultValue;

    /// <summary>
    /// Converts range, value and default without a range check; with a
    /// mm-to-m conversion, min 0, max 500, value 250 become 0, 0.5, 0.25.
    /// </summary>
    public void Scale(Func<double, double> convert)
    {
        _minRange = convert(_minRange);
        _maxRange = convert(_maxRange);
        _value = convert(_value);
        _defaultValue = convert(_defaultValue);
    }

    protected bool Equals(ActionParamRangedDouble other)
    {
        return base.Equals(other) && _value.Equals(other._value) && _minRange.Equals(other._minRange) && _maxRange.Equals(other._maxRange) && _defaultValue.Equals(other._defaultValue);
    }
    
    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Exact runtime types must match, so a percent and a frequency parameter with identical
        // numbers are unequal.
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ActionParamRangedDouble)obj);
    }

    public override int GetHashCode()
    {
        // unchecked lets the multiply by 397 wrap on overflow; the hash covers all four numbers,
        // so it changes whenever value or range changes.
        unchecked
        {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ _value.GetHashCode();
            hashCode = (hashCode * 397) ^ _minRange.GetHashCode();
            hashCode = (hashCode * 397) ^ _maxRange.GetHashCode();
            hashCode = (hashCode * 397) ^ _defaultValue.GetHashCode();
            return hashCode;
        }
    }
}
