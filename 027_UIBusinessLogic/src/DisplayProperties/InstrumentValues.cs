/*
 * Each Instrument*Value pins a base display value to one fixed unit passed to its constructor. The
 * constructor copies UnitsProfile.Default, overrides a single unit kind and builds a private
 * DisplayConverter from it, which the overridden Converter property then returns for all
 * display/building conversions. OnDispose releases that converter before base cleanup. UnitsLabel
 * exposes a localization key, or a localized string, for the fixed unit through IHaveUnitsLabel.
 * The frequency and percentage types add only a fixed label and keep their base conversion.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    public class InstrumentLengthValue : LengthValue, IHaveUnitsLabel
    {
        /// <summary>
        /// Kept only for UnitsLabel; the converter receives the unit through the profile copy.
        /// </summary>
        private readonly UnitOfLength.UnitType _lengthUnits;

        public InstrumentLengthValue(Func<IFacade> facade, Func<string> label, UnitOfLength.UnitType lengthUnits, DisplayPropertyTooltip toolTip, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        {
            _lengthUnits = lengthUnits;
            // Ensure the display converter uses the custom units from the preset
            UnitsProfile custom = UnitsProfile.Default.MakeCopy();
            // Only the length unit is overridden; every other unit kind in the copy stays as in
            // UnitsProfile.Default.
            custom.LengthUnits = lengthUnits;
            // The get-only Converter override is null until this assignment, so anything that
            // reads Converter while the base constructor is running sees null.
            Converter = new DisplayConverter(DisplayFormatter, new FrameToy(), custom);
        }

        /// <summary>
        /// Replaces the base converter, so LengthValue's building conversions and its min/max
        /// messages use the fixed unit.
        /// </summary>
        protected override DisplayConverter Converter { get; }

        public string UnitsLabel => EnumHelper.GetLocalizationKey(_lengthUnits, false);

        /// <summary>
        /// Disposes the converter this instance created before the base cleanup runs.
        /// </summary>
        protected override void OnDispose()
        {
            Converter.Dispose();
            base.OnDispose();
        }
    }

    public class InstrumentAngleValue : AngleValue, IHaveUnitsLabel
    {
        private readonly UnitOfAngle.UnitType _angleUnits;

        public InstrumentAngleValue(Func<IFacade> facade, Func<string> label, UnitOfAngle.UnitType angleUnits, DisplayPropertyTooltip toolTip, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        {
            _angleUnits = angleUnits;
            // Ensure the display converter uses the custom units from the preset
            UnitsProfile custom = UnitsProfile.Default.MakeCopy();
            // Only the angle unit is overridden; the rest of the profile comes from
            // UnitsProfile.Default.
            custom.AngleUnits = angleUnits;
            Converter = new DisplayConverter(DisplayFormatter, new FrameToy(), custom);
        }

        protected override DisplayConverter Converter { get; }

        public string UnitsLabel => EnumHelper.GetLocalizationKey(_angleUnits, false);

        protected override void OnDispose()
        {
            Converter.Dispose();
            base.OnDispose();
        }
    }

    public class InstrumentTimeValue : TimeValue, IHaveUnitsLabel
    {
        private readonly UnitOfTime.UnitType _timeUnits;

        public InstrumentTimeValue(Func<IFacade> facade, Func<string> label, UnitOfTime.UnitType timeUnits, DisplayPropertyTooltip toolTip, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        {
            _timeUnits = timeUnits;
            // Ensure the display converter uses the custom units from the preset
            UnitsProfile custom = UnitsProfile.Default.MakeCopy();
            // Only the time unit is overridden in the copied default profile.
            custom.TimeUnits = timeUnits;
            Converter = new DisplayConverter(DisplayFormatter, new FrameToy(), custom);
        }

        protected override DisplayConverter Converter { get; }

        /// <summary>
        /// Unlike the other instrument types, this call omits the second argument, so it uses
        /// GetLocalizationKey's default.
        /// </summary>
        public string UnitsLabel => EnumHelper.GetLocalizationKey(_timeUnits);

        protected override void OnDispose()
        {
            Converter.Dispose();
            base.OnDispose();
        }
    }

    public class InstrumentTemperatureValue : TemperatureValue, IHaveUnitsLabel
    {
        private readonly UnitOfTemperature.UnitType _temperatureUnits;

        public InstrumentTemperatureValue(Func<IFacade> facade, Func<string> label, UnitOfTemperature.UnitType temperatureUnits, DisplayPropertyTooltip toolTip, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        { 
            _temperatureUnits = temperatureUnits;
            // Ensure the display converter uses the custom units from the preset
            UnitsProfile custom = UnitsProfile.Default.MakeCopy();
            // Only the temperature unit is overridden in the copied default profile.
            custom.TemperatureUnits = temperatureUnits;
            Converter = new DisplayConverter(DisplayFormatter, new FrameToy(), custom);
        }

        protected override DisplayConverter Converter { get; }

        public string UnitsLabel => EnumHelper.GetLocalizationKey(_temperatureUnits, false);

        protected override void OnDispose()
        {
            Converter.Dispose();
            base.OnDispose();
        }
    }

    public class InstrumentPressureValue : PressureValue, IHaveUnitsLabel
    {
        private readonly UnitOfPressure.UnitType _pressureUnits;

        public InstrumentPressureValue(Func<IFacade> facade, Func<string> label, UnitOfPressure.UnitType pressureUnits, DisplayPropertyTooltip toolTip, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        { 
            _pressureUnits = pressureUnits;
            // Ensure the display converter uses the custom units from the preset
            UnitsProfile custom = UnitsProfile.Default.MakeCopy();
            // Only the pressure unit is overridden in the copied default profile.
            custom.PressureUnits = pressureUnits;
            Converter = new DisplayConverter(DisplayFormatter, new FrameToy(), custom);
        }

        protected override DisplayConverter Converter { get; }

        public string UnitsLabel => EnumHelper.GetLocalizationKey(_pressureUnits, false);

        protected override void OnDispose()
        {
            Converter.Dispose();
            base.OnDispose();
        }
    }

    /// <summary>
    /// No unit conversion is set up here; the label is always the x_sec string, and lengthPrecision
    /// is passed through unchanged.
    /// </summary>
    public class InstrumentFrequencyValue : UnitlessValue, IHaveUnitsLabel
    {
        public InstrumentFrequencyValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip, bool readOnly = false, int lengthPrecision = -1)
            : base(facade, label, toolTip, readOnly, lengthPrecision) { }

        public string UnitsLabel => UI.Localization.PropertyStrings.x_sec;
    }

    /// <summary>
    /// Percentage value for instrument properties with optional text entry.
    /// Use showProgressBar: false for read-only percentage displays (e.g., Ethernet NIC percentage).
    /// </summary>
    public class InstrumentPercentageValue : PercentageValue, IHaveUnitsLabel
    {
        /// <summary>
        /// readOnly defaults to true here, unlike the other instrument types.
        /// </summary>
        public InstrumentPercentageValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = true, bool showProgressBar = true)
            : base(facade, label, tooltip, readOnly, showProgressBar) { }

        public string UnitsLabel => UI.Localization.PropertyStrings.Percent;
    }
}
