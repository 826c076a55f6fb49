/*
 * Gives the shared ranged-double-with-units parameter base three concrete unit families: pressure,
 * temperature and time. Each class only forwards its constructors to
 * ActionParamRangedDoubleWithUnitsBase and supplies two hooks. ConvertToUnits turns a value held
 * in the parameter's own stored unit (_units) into a requested unit, and GetUnits picks which unit
 * of a UnitsProfile applies to that family. The three classes are the same apart from which
 * converter and which profile property they use, so a change to one usually belongs in all three.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    // *****************************************************************************
    #region PressureActionParamRangedDouble
    
    [BlurAttribute("PressureActionParamRangedDouble", 0)]
    public class PressureActionParamRangedDouble : ActionParamRangedDoubleWithUnitsBase<UnitOfPressure.UnitType>,
        IPressureRangedDouble
    { 
        /// <summary>
        /// Wraps an existing ranged double under a name and tags it with the pressure unit its
        /// numbers are expressed in.
        /// </summary>
        public PressureActionParamRangedDouble(string name, UnitOfPressure.UnitType units, ActionParamRangedDouble rangedDouble):
            base(name, units, rangedDouble)
        {
        }

        /// <summary>
        /// Builds the parameter from raw numbers, all read as being in the given pressure unit; a
        /// null defaultValue is passed to the base unchanged.
        /// </summary>
        public PressureActionParamRangedDouble(string name, UnitOfPressure.UnitType units, double value, double minRange, double maxRange, double? defaultValue = null) :
            base(name, units, value, minRange, maxRange, defaultValue)
        {
        }

        /// <summary>
        /// Copies from any ranged double whose unit type is a pressure unit, including one that is
        /// not a PressureActionParamRangedDouble.
        /// </summary>
        public PressureActionParamRangedDouble(ActionParamRangedDoubleWithUnitsBase<UnitOfPressure.UnitType> a) :
            base(a)
        {
        }

        /// <summary>
        /// Rebuilds an instance from serialized data, leaving the base class to read every field.
        /// </summary>
        protected PressureActionParamRangedDouble(BlurSerializer s) :
            base(s)
        {
        }

        // *****************************************************************************
        // Abstract Method Overrides
        // *****************************************************************************

        protected override double ConvertToUnits(UnitOfPressure.UnitType toUnits, double value)
        {
            // Always converts from the parameter's own stored unit, so the value passed in must
            // already be in _units and not in toUnits.
            return UnitOfPressure.Convert(value, _units, toUnits);
        }

        protected override UnitOfPressure.UnitType GetUnits(UnitsProfile unitsProfile)
        {
            // Picks the pressure unit out of a profile that also carries other unit families, such
            // as temperature and time.
            return unitsProfile.PressureUnits;
        }
    }

    #endregion

    // *****************************************************************************
    #region TemperatureActionParamRangedDouble

    [BlurAttribute("TemperatureActionParamRangedDouble", 0)]
    public class TemperatureActionParamRangedDouble :
        ActionParamRangedDoubleWithUnitsBase<UnitOfTemperature.UnitType>,
        ITemperatureRangedDouble
    {
        /// <summary>
        /// Same wrapping as the pressure form, with the numbers read in the given temperature unit.
        /// </summary>
        public TemperatureActionParamRangedDouble(string name, UnitOfTemperature.UnitType units, ActionParamRangedDouble rangedDouble) :
            base(name, units, rangedDouble)
        {
        }

        /// <summary>
        /// Value, limits and optional default are all taken to be in the given temperature unit.
        /// </summary>
        public TemperatureActionParamRangedDouble(string name, UnitOfTemperature.UnitType units, double value, double minRange, double maxRange, double? defaultValue = null) :
            base(name, units, value, minRange, maxRange, defaultValue)
        {
        }

        /// <summary>
        /// Copies from any temperature-unit ranged double that shares this base.
        /// </summary>
        public TemperatureActionParamRangedDouble(ActionParamRangedDoubleWithUnitsBase<UnitOfTemperature.UnitType> a) :
            base(a)
        {
        }

        /// <summary>
        /// Deserialization constructor; all field reading happens in the base.
        /// </summary>
        protected TemperatureActionParamRangedDouble(BlurSerializer s) :
            base(s)
        {
        }

        // *****************************************************************************
        // Abstract Method Overrides
        // *****************************************************************************

        protected override double ConvertToUnits(UnitOfTemperature.UnitType toUnits, double value)
        {
            // Delegates to UnitOfTemperature.Convert from the stored unit to toUnits.
            return UnitOfTemperature.Convert(value, _units, toUnits);
        }

        protected override UnitOfTemperature.UnitType GetUnits(UnitsProfile unitsProfile)
        {
            // Chooses the profile's temperature unit.
            return unitsProfile.TemperatureUnits;
        }
    }

    #endregion

    // *****************************************************************************
    #region TimeActionParamRangedDouble

    [BlurAttribute("TimeActionParamRangedDouble", 0)]
    public class TimeActionParamRangedDouble :
        ActionParamRangedDoubleWithUnitsBase<UnitOfTime.UnitType>,
        ITimeRangedDouble
    {
        /// <summary>
        /// Same wrapping as the other two families, with the numbers read in the given time unit.
        /// </summary>
        public TimeActionParamRangedDouble(string name, UnitOfTime.UnitType units, ActionParamRangedDouble rangedDouble) :
            base(name, units, rangedDouble)
        {
        }

        /// <summary>
        /// Value, limits and optional default are all taken to be in the given time unit.
        /// </summary>
        public TimeActionParamRangedDouble(string name, UnitOfTime.UnitType units, double value, double minRange, double maxRange, double? defaultValue = null) :
            base(name, units, value, minRange, maxRange, defaultValue)
        {
        }

        public TimeActionParamRangedDouble(ActionParamRangedDoubleWithUnitsBase<UnitOfTime.UnitType> a) :
            base(a)
        {
        }

        protected TimeActionParamRangedDouble(BlurSerializer s) :
            base(s)
        {
        }

        // *****************************************************************************
        // Abstract Method Overrides
        // *****************************************************************************

        protected override double ConvertToUnits(UnitOfTime.UnitType toUnits, double value)
        {
            // Delegates to UnitOfTime.Convert from the stored unit to toUnits.
            return UnitOfTime.Convert(value, _units, toUnits);
        }

        protected override UnitOfTime.UnitType GetUnits(UnitsProfile unitsProfile)
        {
            // Chooses the profile's time unit.
            return unitsProfile.TimeUnits;
        }
    }

    #endregion
}
