/*
 * Pairs a unit enum with an inner ranged double so a parameter can report, convert and rescale its
 * value in length or angle units. The generic base keeps the numbers in the inner object,
 * expressed in the current _units, and forwards value, range and default to it. Subclasses supply
 * the conversion from _units to a target unit and pick their unit kind from a UnitsProfile. Scale
 * rewrites the inner numbers and then the unit label, while GetValue converts on the fly without
 * changing state. Serialization stores the unit followed by the inner object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    [DebuggerDisplay("{_name}, {value}, {UnitsType}")]
    [Blur("ActionParamRangedDoubleWithUnitsBase")]
    public abstract class ActionParamRangedDoubleWithUnitsBase<TUnits> : InstrumentActionParameter, IRangedDoubleWithUnits<TUnits>
        where TUnits : unmanaged, Enum
    {
        /// <summary>
        /// Unit in which the numbers of the inner object are expressed; the subclasses'
        /// ConvertToUnits read it as the source unit.
        /// </summary>
        protected TUnits _units;
        
        /// <summary>
        /// Holds value, range and default, and enforces the range when value is written.
        /// </summary>
        private IActionParamDoubleWithRange _rangedDoubleValue;

        /// <summary>
        /// Converts a number from the current _units to toUnits.
        /// </summary>
        protected abstract double ConvertToUnits(TUnits toUnits, double value);
        protected abstract TUnits GetUnits(UnitsProfile unitsProfile);
        
        protected ActionParamRangedDoubleWithUnitsBase(string name, TUnits units, ActionParamRangedDouble rangedDouble) : base(name)
        {
            _units = units;
            _rangedDoubleValue = rangedDouble;
        }

        /// <summary>
        /// Builds the inner object with the factory; a null default becomes the value.
        /// </summary>
        protected ActionParamRangedDoubleWithUnitsBase(string name, TUnits units, double value, double minRange, double maxRange, double? defaultValue = null) : this(name, units, CreateRangedDoubleValue(name, value, minRange, maxRange, defaultValue))
        {
        }

        private static ActionParamRangedDouble CreateRangedDoubleValue(string name, double value, double minRange, double maxRange, double? defaultValue)
        {
            return ActionParamRangedDouble.CreateForInternalUse(name, value, minRange, maxRange, defaultValue);
        }

        /// <summary>
        /// The base copy leaves the inner object unset until SetEqualTo fills it from a.
        /// </summary>
        public ActionParamRangedDoubleWithUnitsBase(ActionParamRangedDoubleWithUnitsBase<TUnits> a) : base(a)
        {
            SetEqualTo(a);
        }
        
        public override void SetEqualTo(IActionParameter input)
        {
            var item = input as ActionParamRangedDoubleWithUnitsBase<TUnits>;
            if (item == null)
                return;
            
            base.SetEqualTo(input);
            // The source's numbers are copied in the source's own units, and the units are then
            // taken from the source, so the stored numbers and the unit label agree.
            _rangedDoubleValue = item.ConvertedInUnits(item._units);
            _units = item._units;
        }

        /// <summary>
        /// The result is a new inner object built by the factory, so after SetEqualTo the two
        /// parameters do not share one, and scaling either leaves the other alone.
        /// </summary>
        private IActionParamDoubleWithRange ConvertedInUnits(TUnits toUnits)
        {
            var (val, minVal, maxVal, defval) = (ConvertToUnits(toUnits, value), 
                                                ConvertToUnits(toUnits, MinRange), 
                                                ConvertToUnits(toUnits, MaxRange), 
                                                ConvertToUnits(toUnits, defaultValue));
            
            return CreateRangedDoubleValue(_rangedDoubleValue.name, val, minVal, maxVal, defval);
        }
        
        /// <summary>
        /// Converts the inner value and range to the given units, then relabels the units.
        /// </summary>
        public void Scale(TUnits toUnits)
        {
            // Conversion must run before _units changes, because ConvertToUnits reads _units as
            // the source; 250 mm scaled to meters becomes 0.25 and only then is relabeled.
            _rangedDoubleValue.Scale(val => ConvertToUnits(toUnits, val));
            _units = toUnits;
        }

        /// <summary>
        /// Stored state is left as it is; with 250 stored in millimeters, asking for meters returns
        /// 0.25.
        /// </summary>
        public double GetValue(TUnits desiredUnits)
        {
            if (UnitsEquality(desiredUnits))
            {
                return value;
            }
            return ConvertToUnits(desiredUnits, value);
        }

        private bool UnitsEquality(TUnits desiredUnits)
        {
            return EqualityComparer<TUnits>.Default.Equals(desiredUnits, UnitsType);
        }

        /// <summary>
        /// True only for an item with the same TUnits and the same unit value; an angle parameter
        /// compared with a length parameter gives false.
        /// </summary>
        public bool UnitsMatch(IHaveUnits item)
        {
            if (item is IRangedDoubleWithUnits<TUnits> rangedUnits)
            {
                return UnitsEquality(rangedUnits.UnitsType);
            }

            return false;
        }

        /// <summary>
        /// The order base, unit, inner object must match the serializer constructor below.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_units);
            s.Write(_rangedDoubleValue);
        }
        
        protected ActionParamRangedDoubleWithUnitsBase(BlurSerializer s) : base(s)
        {
            _units = s.Read<TUnits>();
            _rangedDoubleValue = (IActionParamDoubleWithRange)s.ReadObject();
        }

        public double value
        {
            get => _rangedDoubleValue.value;
            // The inner object checks the range in the current units and may throw before this
            // object raises its own notification.
            set
            {
                _rangedDoubleValue.value = value;
                OnPropertyChanged("value");
            }
        }
        
        public TUnits UnitsType => _units;

        protected bool Equals(ActionParamRangedDoubleWithUnitsBase<TUnits> other)
        {
            // The static Equals call covers a null inner object on either side.
            return base.Equals(other) && _units.Equals(other._units) && Equals(_rangedDoubleValue, other._rangedDoubleValue);
        }

        public override bool Equals(object? obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact runtime types must match, so an angle and a length parameter never compare
            // equal.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ActionParamRangedDoubleWithUnitsBase<TUnits>)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ _units.GetHashCode();
                hashCode = (hashCode * 397) ^ (_rangedDoubleValue != null ? _rangedDoubleValue.GetHashCode() : 0);
                return hashCode;
            }
        }
        
        /// <summary>
        /// Converts the inner value, range and default, then relabels the units.
        /// </summary>
        public void Scale(UnitsProfile toUnits)
        {
            // Picks this subclass's unit kind from the profile, such as AngleUnits for angles,
            // then scales as the enum overload does.
            var toUnitsType = GetUnits(toUnits);
            _rangedDoubleValue.Scale(val => ConvertToUnits(toUnitsType, val));
            _units = toUnitsType;
        }
        
        #region IMinMaxDoubleValue

        public double defaultValue => _rangedDoubleValue.defaultValue;
        public double MinRange => _rangedDoubleValue.MinRange;
        public double MaxRange => _rangedDoubleValue.MaxRange;
        
        /// <summary>
        /// Arbitrary conversions are refused so the numbers and the unit label cannot drift apart;
        /// rescaling goes through the unit-typed overloads.
        /// </summary>
        public void Scale(System.Func<double, double> convert)
        {
            throw new NotSupportedException();
        }

        #endregion
        
    }
    
    [Blur("AngleActionParamRangedDouble")]
    public class AngleActionParamRangedDouble : ActionParamRangedDoubleWithUnitsBase<UnitOfAngle.UnitType>, IAngleRangedDouble
    {
        
        public AngleActionParamRangedDouble(string name, UnitOfAngle.UnitType units, ActionParamRangedDouble rangedDouble) : base(name, units, rangedDouble)
        {
        }

        public AngleActionParamRangedDouble(string name, UnitOfAngle.UnitType units, double value, double minRange, double maxRange, double? defaultValue = null) : base(name, units, value, minRange, maxRange, defaultValue)
        {
        }

        public AngleActionParamRangedDouble(ActionParamRangedDoubleWithUnitsBase<UnitOfAngle.UnitType> a) : base(a)
        {
        }

        protected AngleActionParamRangedDouble(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// The source unit is the current _units, so the result depends on the label at the moment
        /// of the call.
        /// </summary>
        protected override double ConvertToUnits(UnitOfAngle.UnitType toUnits, double value)
        {
            return UnitOfAngle.Convert(value, _units, toUnits);
        }

        protected override UnitOfAngle.UnitType GetUnits(UnitsProfile unitsProfile)
        {
            return unitsProfile.AngleUnits;
        }
    }
    
    [Blur("LengthActionParamRangedDouble")]
    public class LengthActionParamRangedDouble : ActionParamRangedDoubleWithUnitsBase<UnitOfLength.UnitType>, ILengthRangedDouble
    {
        public LengthActionParamRangedDouble(string name, UnitOfLength.UnitType units, ActionParamRangedDouble rangedDouble) : base(name, units, rangedDouble)
        {
        }

        public LengthActionParamRangedDouble(string name, UnitOfLength.UnitType units, double value, double minRange, double maxRange, double? defaultValue = null) : base(name, units, value, minRange, maxRange, defaultValue)
        {
        }

        public LengthActionParamRangedDouble(ActionParamRangedDoubleWithUnitsBase<UnitOfLength.UnitType> a) : base(a)
        {
        }

        protected LengthActionParamRangedDouble(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// Same rule as for angles: _units is the source and toUnits the target.
        /// </summary>
        protected override double ConvertToUnits(UnitOfLength.UnitType toUnits, double value)
        {
            return UnitOfLength.Convert(value, _units, toUnits);
        }

        protected override UnitOfLength.UnitType GetUnits(UnitsProfile unitsProfile)
        {
            return unitsProfile.LengthUnits;
        }
    }
}
