/*
 * Holds a legacy ranged double parameter that can still be read from a Blur stream but not
 * written, and turns it into the newer typed parameter. Deserialization fills value, default, min,
 * max, a unit tag and a conversion flag, while Serialize logs an error and throws, so
 * ConvertToNewType is the way forward. The nested converter builds an ActionParamRangedDouble from
 * the numbers and wraps it in a length, time, angle, percent or frequency type chosen by the unit
 * tag. For the generic length and angle tags, the converter takes the units from the caller's
 * profile. GetUnitsProfile maps the same tag to a profile with one field adjusted.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;

namespace GARSALIA.Instruments;

[Blur("ActionParamDoubleWithRange")]
public class ActionParamDoubleWithRange : InstrumentActionParameter, ISupportLegacyActionParam
{
    /// <summary>
    /// Used only by ShouldNotUseLegacyType to record the error before it throws.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ActionParamDoubleWithRange");

    public double _value;
    public double _defaultValue;
    public double _min;
    public double _max;

    /// <summary>
    /// Unit tag read from the stream; it selects both the profile field in GetUnitsProfile and the
    /// wrapper type in the converter.
    /// </summary>
    private InstrumentActionParameter.UnitType _unitType;
    private bool _canConvertToJobUnits = true;

    /// <summary>
    /// No number is rescaled here; the stored numbers are only wrapped in a type that carries
    /// units.
    /// </summary>
    public IActionParameter ConvertToNewType(UnitsProfile instrumentUnits)
    {
        return LegacyActionParamDoubleWithRangeConverter.Convert(this, instrumentUnits);
    }

    public UnitsProfile GetUnitsProfile()
    {
        // Starts from a fixed profile of millimeters, radians, atmospheres, Celsius and
        // milliseconds, then overrides at most one field from the unit tag; length_meter, for
        // example, yields meters with every other field left at its starting value.
        var instrumentUnits = new UnitsProfile(UnitOfLength.UnitType.Millimeters, UnitOfAngle.UnitType.Radians,
            UnitOfPressure.UnitType.Atmosphere, UnitOfTemperature.UnitType.Celsius, UnitOfTime.UnitType.millisecond);

        switch (unitType)
        {
            case InstrumentActionParameter.UnitType.length:
                instrumentUnits.LengthUnits = UnitOfLength.UnitType.Millimeters;
                break;
            case InstrumentActionParameter.UnitType.length_meter:
                instrumentUnits.LengthUnits = UnitOfLength.UnitType.Meters;
                break;
            case InstrumentActionParameter.UnitType.time_sec:
                // The seconds tag sets the time units to seconds.
                instrumentUnits.TimeUnits = UnitOfTime.UnitType.second;
                break;
            case InstrumentActionParameter.UnitType.time_milliSec:
                instrumentUnits.TimeUnits = UnitOfTime.UnitType.millisecond;
                break;
            case InstrumentActionParameter.UnitType.angle:
                instrumentUnits.AngleUnits = UnitOfAngle.UnitType.Radians;
                break;
            case InstrumentActionParameter.UnitType.angle_milliRad:
                instrumentUnits.AngleUnits = UnitOfAngle.UnitType.Milliradians;
                break;
            case InstrumentActionParameter.UnitType.angle_arcsecond:
                instrumentUnits.AngleUnits = UnitOfAngle.UnitType.Arcseconds;
                break;
            // These tags carry no unit, so the starting profile is returned unchanged.
            case InstrumentActionParameter.UnitType.unitless:
            case InstrumentActionParameter.UnitType.frequency:
            case InstrumentActionParameter.UnitType.percent:
                break;
            default:
                // Any tag not listed above throws, so each new enum member needs a case here and
                // in the converter.
                throw new ArgumentOutOfRangeException();
        }

        return instrumentUnits;
    }

    protected InstrumentActionParameter.UnitType unitType => _unitType;
    public bool canConvertToJobUnits => _canConvertToJobUnits;

    /// <summary>
    /// An instance can be read but never saved in this form: the call logs and throws
    /// InvalidOperationException.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        // do not use this, should be tombstoned
        ShouldNotUseLegacyType();
    }

    /// <summary>
    /// Fields are read in the fixed order value, default, min, max, unit tag, conversion flag; this
    /// differs from ActionParamRangedDouble, which stores the default last.
    /// </summary>
    protected ActionParamDoubleWithRange(BlurSerializer s) : base(s)
    {
        _value = s.ReadDouble();
        _defaultValue = s.ReadDouble();
        _min = s.ReadDouble();
        _max = s.ReadDouble();
        _unitType = s.Read<InstrumentActionParameter.UnitType>();
        _canConvertToJobUnits = s.ReadBool();

    }

    private void ShouldNotUseLegacyType()
    {
        var message = "Object no longer used..";
        logger.Error(message);
        throw new InvalidOperationException(message);
    }
    
    /// <summary>
    /// The default is copied here because SetEqualTo does not copy it; SetEqualTo then takes value,
    /// range, unit tag and flag.
    /// </summary>
    public ActionParamDoubleWithRange(ActionParamDoubleWithRange source) : base(source)
    {
        _defaultValue = source._defaultValue;
        
        SetEqualTo(source);
    }
    
    /// <summary>
    /// Inputs of any other type are ignored without error, leaving this object and its base
    /// unchanged.
    /// </summary>
    public override void SetEqualTo(IActionParameter input)
    {
        var item = input as ActionParamDoubleWithRange;
        if (item == null)
            return;
        base.SetEqualTo(input);

        _value = item._value;
        _min = item._min;
        _max = item._max;
        _unitType = item.unitType;
        _canConvertToJobUnits = item.canConvertToJobUnits;
    }

    /// <summary>
    /// Compares value, min, max and unit tag after the base check; the default and the conversion
    /// flag play no part.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (base.Equals(obj) == false)
            return false;

        var item = obj as ActionParamDoubleWithRange;
        if (item == null)
            return false;

        return _value == item._value && _min == item._min && _max == item._max && _unitType == item.unitType;
    }

    /// <summary>
    /// Only the base hash is used, so changing value or range never changes the hash.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static class LegacyActionParamDoubleWithRangeConverter
    {
        public static IActionParamDoubleWithRange Convert(ActionParamDoubleWithRange legacy,
            UnitsProfile instrumentUnits)
        {
            // The legacy default is passed explicitly, so the new parameter keeps it rather than
            // falling back to the value.
            var actionParamRangedDouble = ActionParamRangedDouble.CreateForInternalUse(legacy.name, legacy._value, legacy._min, legacy._max, legacy._defaultValue);
            
            IActionParamDoubleWithRange returnValue;
            switch (legacy.unitType)
            {
                case InstrumentActionParameter.UnitType.unitless:
                    returnValue = actionParamRangedDouble;
                    break;
                // Generic length takes its units from the caller's profile, while length_meter is
                // fixed to meters; with a millimeter profile a stored 5 becomes 5 mm and no number
                // is converted.
                case InstrumentActionParameter.UnitType.length:
                    returnValue = new LengthActionParamRangedDouble(legacy.name, instrumentUnits.LengthUnits, actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.length_meter:
                    returnValue = new LengthActionParamRangedDouble(legacy.name, UnitOfLength.UnitType.Meters, actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.time_sec:
                    returnValue = new TimeActionParamRangedDouble(legacy.name,UnitOfTime.UnitType.second, actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.time_milliSec:
                    returnValue = new TimeActionParamRangedDouble(legacy.name, UnitOfTime.UnitType.millisecond, actionParamRangedDouble);
                    break;
                // As with length, generic angle follows the profile, while the milliradian and
                // arcsecond tags fix their units.
                case InstrumentActionParameter.UnitType.angle:
                    returnValue = new AngleActionParamRangedDouble(legacy.name, instrumentUnits.AngleUnits, actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.angle_milliRad:
                    returnValue = new AngleActionParamRangedDouble(legacy.name, UnitOfAngle.UnitType.Milliradians, actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.angle_arcsecond:
                    returnValue = new AngleActionParamRangedDouble(legacy.name, UnitOfAngle.UnitType.Arcseconds, actionParamRangedDouble);
                    break;
                // Percent and frequency copy value, range and default into a new object through
                // the IActionParamDoubleWithRange constructor.
                case InstrumentActionParameter.UnitType.percent:
                    returnValue = new PercentParamRangedDouble(actionParamRangedDouble);
                    break;
                case InstrumentActionParameter.UnitType.frequency:
                    returnValue = new FrequencyParamRangedDouble(actionParamRangedDouble);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return returnValue;
        }
    }
}
