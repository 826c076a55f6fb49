using System;
using System.Globalization;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A DisplayProperty for storing angle vectors
    /// </summary>
    public class AngleVectorValue : VectorValue<NAngleVector, DisplayAngleVector>
    {
        // Whether Y value represents different values
        private bool _representsDifferentValuesY;

        // Whether Z value represents different values
        private bool _representsDifferentValuesZ;

        // whether X value represents different values
        private bool _representsDifferentValuesX;

        // A value proposed by the user that will be substituted for the actual value. This is done for things like
        // providing larger numeric values in a different unit which cannot accurately be converted back to building
        // units. The first value corresponds to the X value, etc.
        protected string _proposedValue1;
        /// <summary>
        /// Holds the rejected text for the Y component; _proposedValue3 does the same for Z.
        /// </summary>
        protected string _proposedValue2;
        protected string _proposedValue3;

        // if the first value has focus
        private bool _hasFocus1;

        // if the second value has focus
        private bool _hasFocus2;

        // if the third value has focus
        private bool _hasFocus3;

        // if value is not valid
        private bool _isInvalidValue2;
        private bool _isInvalidValue3;

        public AngleVectorValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = false)
            : base(facade, label, tooltip, readOnly)
        {
        }

        /// <summary>
        /// The whole vector counts as mixed if any one component differs across the selection.
        /// </summary>
        public override bool RepresentsDifferentValues => RepresentsDifferentValuesX || RepresentsDifferentValuesY || RepresentsDifferentValuesZ;

        public bool RepresentsDifferentValuesX
        {
            get => _representsDifferentValuesX;
            set
            {
                _representsDifferentValuesX = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText));
                // Only X raises RepresentsDifferentValues, so the aggregate may go stale in
                // bindings when only Y or Z changes.
                RaisePropertyChanged(nameof(RepresentsDifferentValues));
            }
        }

        public bool RepresentsDifferentValuesY
        {
            get => _representsDifferentValuesY;
            set
            {
                _representsDifferentValuesY = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText2));
            }
        }

        public bool RepresentsDifferentValuesZ
        {
            get => _representsDifferentValuesZ;
            set
            {
                _representsDifferentValuesZ = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText3));
            }
        }

        public override bool HasFocus
        {
            // HasFocus, DisplayValueIsInvalid and BindableText are the X-component members
            // inherited from the base class.
            get => _hasFocus1;
            set
            {
                if (_hasFocus1 == value) return;
                _hasFocus1 = value;
                _proposedValue1 = null;

                // loosing focus is ok, but if we got focus, then there is no longer any error
                DisplayValueIsInvalid = false;
                InvalidValueText = null;

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText));
            }
        }

        public bool HasFocus2
        {
            get => _hasFocus2;
            set
            {
                if (_hasFocus2 == value) return;
                _hasFocus2 = value;
                _proposedValue2 = null;

                // loosing focus is ok, but if we got focus, then there is no longer any error
                DisplayValueIsInvalid2 = false;
                // InvalidValueText is shared by all three components, so gaining focus on any
                // component clears the message from another.
                InvalidValueText = null;

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText2));
            }
        }

        public bool HasFocus3
        {
            get => _hasFocus3;
            set
            {
                if (_hasFocus3 == value) return;
                _hasFocus3 = value;
                _proposedValue3 = null;

                // loosing focus is ok, but if we got focus, then there is no longer any error
                DisplayValueIsInvalid3 = false;
                InvalidValueText = null;

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BindableText3));
            }
        }

        public bool DisplayValueIsInvalid2
        {
            get => _isInvalidValue2;
            set
            {
                if (value != _isInvalidValue2)
                {
                    _isInvalidValue2 = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool DisplayValueIsInvalid3
        {
            get => _isInvalidValue3;
            set
            {
                if (value != _isInvalidValue3)
                {
                    _isInvalidValue3 = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no vector, where AngleValue returns 0.
        /// </summary>
        public override NAngleVector BuildingValue => DisplayValue.Value == null ? null : Converter.ToBuilding(DisplayValue);

        public override string BindableText
        {
            get
            {
                if (RepresentsDifferentValuesX)
                {
                    return HasFocus ? MultipleValuesText : MultipleWatermark;
                }
                return DisplayValueIsInvalid ? _proposedValue1       //keep the text as the user entered it, instead of substituting the display value
                    : HasFocus ? DisplayValue?.Value?.rX.ToString(CultureInfo.CurrentCulture)
                    : DisplayValue?.DisplayValueFixedAngleRx;
            }
            set
            {
                // if parse fails, user is typing in a new value, so just save it and flag UI as invalid
                var val = ArithmeticParser.ParseExpression(value, out var errorMessage, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (val == null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = errorMessage;
                    return;
                }

                // Builds a whole new vector in display units, with the other two components copied
                // from the current display value.
                var displayVal = CheckForValidEntry(val.Value, NAngleVector.Component.X);
                if (displayVal == null) return;

                // conversions are from DisplayUnits to SI units
                var newVector = Converter.ToBuilding(displayVal);
                // ValidChange judges the complete building vector, not just the edited component.
                InvalidValueText = ValidChange?.Invoke(newVector);
                if (InvalidValueText != null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                // we have a valid, appropriate value now
                DisplayValueIsInvalid = false;
                UpdateValue(displayVal, newVector);
            }
        }

        public override DisplayAngleVector DisplayValue
        {
            get => _displayValue;
            protected set
            {
                _displayValue = value;
                RaisePropertyChanged(nameof(BindableText));
                RaisePropertyChanged(nameof(BindableText2));
                RaisePropertyChanged(nameof(BindableText3));
            }
        }

        public override string BindableText2
        {
            get
            {
                if (RepresentsDifferentValuesY)
                {
                    return HasFocus2 ? MultipleValuesText : MultipleWatermark;
                }

                return DisplayValueIsInvalid2 ? _proposedValue2    //keep the text as the user entered it, instead of substituting the display value
                    : HasFocus2 ? DisplayValue?.Value?.rY.ToString(CultureInfo.CurrentCulture)
                    : DisplayValue?.DisplayValueFixedAngleRy;
            }
            set
            {
                // if parse fails, user is typing in a new value, so just save it and flag UI as invalid
                var val = ArithmeticParser.ParseExpression(value, out var errorMessage, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (val == null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = errorMessage;
                    return;
                }

                var displayVal = CheckForValidEntry(val.Value, NAngleVector.Component.Y);
                if (displayVal == null)
                    return;

                // conversions are from DisplayUnits to SI units
                var newVector = Converter.ToBuilding(displayVal);

                InvalidValueText = ValidChange?.Invoke(newVector);
                if (InvalidValueText != null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    return;
                }

                // we have a valid, appropriate value now
                DisplayValueIsInvalid2 = false;
                UpdateValue(displayVal, newVector);
            }
        }

        public override string BindableText3
        {
            get
            {
                if (RepresentsDifferentValuesZ)
                {
                    return HasFocus3 ? MultipleValuesText : MultipleWatermark;
                }

                return DisplayValueIsInvalid3 ? _proposedValue3    //keep the text as the user entered it, instead of substituting the display value
                        : HasFocus3 ? DisplayValue?.Value?.rZ.ToString(CultureInfo.CurrentCulture)
                        : DisplayValue?.DisplayValueFixedAngleRz;
            }
            set
            {
                // if parse fails, user is typing in a new value, so just save it and flag UI as invalid
                var val = ArithmeticParser.ParseExpression(value, out var errorMessage, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (val == null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = errorMessage;
                    return;
                }

                var displayVal = CheckForValidEntry(val.Value, NAngleVector.Component.Z);
                if (displayVal == null) return;

                // conversions are from DisplayUnits to SI units
                var newVector = Converter.ToBuilding(displayVal);
                InvalidValueText = ValidChange?.Invoke(newVector);
                if (InvalidValueText != null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    return;
                }

                // we have a valid, appropriate value now
                DisplayValueIsInvalid3 = false;
                UpdateValue(displayVal, newVector);
            }
        }

        /// <summary>
        /// Returns null when the entry is unchanged. Requires DisplayValue.Value to be non-null,
        /// because the other components are read from it.
        /// </summary>
        protected DisplayAngleVector CheckForValidEntry(double parsedValue, NAngleVector.Component component)
        {
            bool representsDifferentValues;
            DisplayAngleVector displayVal;
            double currentValue;
            switch (component)
            {
                case NAngleVector.Component.X:
                    representsDifferentValues = RepresentsDifferentValuesX;
                    displayVal = new DisplayAngleVector(new NAngleVector(parsedValue, DisplayValue.Value.rY, DisplayValue.Value.rZ), DisplayFormatter);
                    // NaN never equals parsedValue, so on a mixed component any entry is applied,
                    // including one that matches a stale stored value.
                    currentValue = RepresentsDifferentValuesX ? double.NaN : DisplayValue.Value.rX;
                    break;

                case NAngleVector.Component.Y:
                    representsDifferentValues = RepresentsDifferentValuesY;
                    displayVal = new DisplayAngleVector(new NAngleVector(DisplayValue.Value.rX, parsedValue, DisplayValue.Value.rZ), DisplayFormatter);
                    currentValue = RepresentsDifferentValuesY ? double.NaN : DisplayValue.Value.rY;
                    break;

                case NAngleVector.Component.Z:
                    representsDifferentValues = RepresentsDifferentValuesZ;
                    displayVal = new DisplayAngleVector(new NAngleVector(DisplayValue.Value.rX, DisplayValue.Value.rY, parsedValue), DisplayFormatter);
                    currentValue = RepresentsDifferentValuesZ ? double.NaN : DisplayValue.Value.rZ;
                    break;

                default:
                    throw new ArgumentException();
            }

            // comparisons to earlier value
            if (!representsDifferentValues && !DisplayValueIsInvalid && !DisplayValueIsInvalid2 && !DisplayValueIsInvalid3 && parsedValue == currentValue)
            {
                // unchanged value. Do not update
                return null;
            }
            return displayVal;
        }

        /// <summary>
        /// Fetch the latest value and display it.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();

            var val = DataSource();
            DisplayValue = Converter.ToDisplay(val);
        }

        protected override double[] GetCurrentRawValues()
        {
            // A copy is offered only when all three components hold single values; null means
            // there is nothing to copy.
            if (RepresentsDifferentValues)
                return null;

            var val = DisplayValue.Value;
            if (val == null)
                return null;

            var x = val.rX;
            var y = val.rY;
            var z = val.rZ;
            return new[] { x, y, z };
        }

        protected override void HandlePaste(double[] vals)
        {
            // Pasted values skip the parsing, limit and ValidChange checks and are written
            // directly.
            var displayVector = GetDisplayAndBuilding(vals, out var newVal);

            UpdateValue(displayVector, newVal);
        }

        protected DisplayAngleVector GetDisplayAndBuilding(double[] vals, out NAngleVector bldg)
        {
            // vals must hold at least three entries, in X, Y, Z order and in display units.
            var displayVector = new DisplayAngleVector(new NAngleVector(vals[0], vals[1], vals[2]), Converter.DisplayFormatter);
            bldg = Converter.ToBuilding(displayVector);
            return displayVector;
        }
    }

}
