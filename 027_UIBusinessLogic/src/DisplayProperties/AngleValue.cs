using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A DisplayProperty for storing Angle values
    /// </summary>
    public class AngleValue : DoubleBuildingValue<DisplayAngle>
    {
        private bool _hasFocus;

        // A value proposed by the user that will be substituted for the actual value. This is done for things like
        // providing larger numeric values in a different unit which cannot accurately be converted back to building
        // units.
        protected string _proposedValue;
        /// <summary>
        /// Step size is kept in building units and converted only when read, so it follows later
        /// changes to the display units.
        /// </summary>
        private double _stepSizeInBuilding = 1;

        public AngleValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip = DisplayPropertyTooltip.None, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        {
        }

        public override bool HasFocus
        {
            get => _hasFocus;
            set
            {
                // Repeated notifications with the same focus state are ignored so they do not
                // discard the user's proposed text.
                if (_hasFocus == value) return;
                _hasFocus = value;
                // Any change of focus drops rejected text and the error state, so on focus loss
                // the field shows the stored value again.
                _proposedValue = null;

                // loosing focus is ok, but if we got focus, then there is no longer any error
                DisplayValueIsInvalid = false;
                InvalidValueText = null;

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText));
            }
        }

        public double StepSizeInBuilding
        {
            set
            {
                _stepSizeInBuilding = value;
                RaisePropertyChanged(nameof(DisplayStepSize));
            }
        }

        /// <summary>
        /// Example: with building units in radians and display units in degrees, a building step of
        /// 1 gives a display step of about 57.3.
        /// </summary>
        public double DisplayStepSize => UnitOfAngle.Convert(_stepSizeInBuilding, Converter.BuildingUnits, DisplayFormatter.UnitsProfile);

        /// <summary>
        /// With no display value the building value reads as 0, not null.
        /// </summary>
        public override double BuildingValue => DisplayValue == null ? 0 : Converter.ToBuilding(DisplayValue);

        /// <summary>
        /// Retrieve the text to display in the UI
        /// </summary>
        public override string BindableText
        {
            get
            {
                if (RepresentsDifferentValues)
                {
                    // A mixed selection shows MultipleValuesText while being edited and
                    // MultipleWatermark otherwise.
                    return HasFocus ? MultipleValuesText : MultipleWatermark;
                }

                // While focused, the raw number is shown for editing; unfocused, the formatted
                // display string is shown.
                return DisplayValueIsInvalid ? _proposedValue //keep the text as the user entered it, instead of substituting the display value
                    : HasFocus ? RawValueString(DisplayValue?.Value)
                    : DisplayValue?.DisplayValue;
            }
            set
            {
                // if parse fails, user is typing in a new value, so just save it and flag UI as invalid
                var newVal = ArithmeticParser.ParseExpression(value, out var errorMessage, UnitType.Angle, DisplayFormatter.UnitsProfile);
                // A null result means the expression could not be parsed; the text is kept so the
                // user can keep editing it.
                if (newVal == null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = errorMessage;
                    return;
                }

                // comparisons to earlier value
                if (!RepresentsDifferentValues && !DisplayValueIsInvalid && DisplayValue?.Value != null && (double)newVal == DisplayValue.Value.Value)
                {
                    // unchanged value. Do not update
                    return;
                }

                // compute the building value and compare to min/max
                var displayValue = new DisplayAngle((double) newVal, DisplayFormatter);
                // Limits are checked in building units, because MinValue and MaxValue are building
                // values.
                var val = Converter.ToBuilding(displayValue);
                if (val < MinValue)
                {
                    var converted = Converter?.ToDisplayAngle(MinValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    // The limit is converted to display units for the message; if no converter is
                    // present, a generic message is used instead.
                    InvalidValueText = converted == null ? Strings.Invalid_value_ : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, converted.DisplayValue);
                    return;
                }
                if (val > MaxValue)
                {
                    var converted = Converter?.ToDisplayAngle(MaxValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = converted == null ? Strings.Invalid_value_ : string.Format(Strings.Value_cannot_be_greater_than__0_, converted.DisplayValue);
                    return;
                }

                // ValidChange is an optional extra rule; a non-null string rejects the value and
                // becomes the error text.
                InvalidValueText = ValidChange?.Invoke(val);
                if (InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                // we have a valid, appropriate value now
                DisplayValueIsInvalid = false;
                // UpdateValue is reached only after parsing, the unchanged-value check, both
                // limits and ValidChange have all passed.
                UpdateValue(displayValue, val);
            }
        }

        public override DisplayAngle DisplayValue
        {
            get => _displayValue;
            protected set
            {
                _displayValue = value;
                RaisePropertyChanged(nameof(BindableText));
            }
        }

        public override double? RawDisplayValue => DisplayValue?.Value;

        /// <summary>
        /// Fetch the latest value and display it.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();
            var val = DataSource();
            // A null converter leaves DisplayValue null, and BuildingValue then reads as 0.
            DisplayValue = Converter?.ToDisplayAngle(val);
            RaisePropertyChanged(nameof(DisplayStepSize));
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(BindableText));
        }
    }
}
