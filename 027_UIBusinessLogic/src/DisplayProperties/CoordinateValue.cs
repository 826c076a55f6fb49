/*
 * Edits a 3D coordinate as three text fields, each with its own focus flag, invalid flag, rejected
 * text and mixed-value flag. Typed text is parsed as an arithmetic length expression using the
 * display units profile. A failed parse or a message from ValidChange keeps the typed text so the
 * box keeps showing it. Otherwise CheckForValidEntry builds a display coordinate with just that
 * component replaced, and the base UpdateValue applies it together with its building-space value
 * from Converter. Refresh converts the data-source location into a display coordinate, and paste
 * builds one from three raw numbers.
 */
using System;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
    public class CoordinateValue : VectorValue<NVector3, DisplayCoordinate>
    {
        private bool _representsDifferentValuesY;
        private bool _representsDifferentValuesZ;
        private bool _representsDifferentValuesX;
        /// <summary>
        /// Holds the text the user typed when it was rejected. The getters return it while the
        /// matching invalid flag is set, and it is dropped on every focus change of that field.
        /// </summary>
        protected string _proposedValue1;
        protected string _proposedValue2;
        protected string _proposedValue3;
        private bool _hasFocus1;
        private bool _hasFocus2;
        private bool _hasFocus3;
        private bool _isInvalidValue2;
        private bool _isInvalidValue3;

        public CoordinateValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip,
            bool readOnly = false) :
            base(facade, label, tooltip, readOnly)
        {
        }

        public override bool RepresentsDifferentValues
        {
            // Only the X setter raises a change for this aggregate; the Y and Z setters do not.
            get => RepresentsDifferentValuesX || RepresentsDifferentValuesY || RepresentsDifferentValuesZ;
        }

        public bool RepresentsDifferentValuesX
        {
            get => _representsDifferentValuesX;
            set
            {
                // These setters have no equality guard, so every assignment raises its
                // notifications.
                _representsDifferentValuesX = value;
                RaisePropertyChanged(nameof(RepresentsDifferentValuesX));
                RaisePropertyChanged(nameof(BindableText));
                RaisePropertyChanged(nameof(RepresentsDifferentValues));
            }
        }
        public bool RepresentsDifferentValuesY
        {
            get => _representsDifferentValuesY;
            set
            {
                _representsDifferentValuesY = value;
                RaisePropertyChanged(nameof(RepresentsDifferentValuesY));
                RaisePropertyChanged(nameof(BindableText2));
            }
        }

        public bool RepresentsDifferentValuesZ
        {
            get => _representsDifferentValuesZ;
            set
            {
                _representsDifferentValuesZ = value;
                RaisePropertyChanged(nameof(RepresentsDifferentValuesZ));
                RaisePropertyChanged(nameof(BindableText3));
            }
        }

        public override bool HasFocus
        {
            get => _hasFocus1;
            set
            {
                if (_hasFocus1 == value)
                    return;
                // A focus change in either direction discards the rejected X text and its error,
                // and re-reads BindableText so the box switches between formatted and raw forms.
                // InvalidValueText is shared by all three fields, so any field's focus change
                // clears it.
                _hasFocus1 = value;
                _proposedValue1 = null;
                DisplayValueIsInvalid = false;
                InvalidValueText = null;
                RaisePropertyChanged(nameof(HasFocus));
                RaisePropertyChanged(nameof(BindableText));
            }
        }

        public bool HasFocus2
        {
            get => _hasFocus2;
            set
            {
                if (_hasFocus2 == value)
                    return;
                _hasFocus2 = value;
                _proposedValue2 = null;
                DisplayValueIsInvalid2 = false;
                InvalidValueText = null;
                RaisePropertyChanged(nameof(HasFocus2));
                RaisePropertyChanged(nameof(BindableText2));
            }
        }

        public bool HasFocus3
        {
            get => _hasFocus3;
            set
            {
                if (_hasFocus3 == value)
                    return;
                _hasFocus3 = value;
                _proposedValue3 = null;
                DisplayValueIsInvalid3 = false;
                InvalidValueText = null;
                RaisePropertyChanged(nameof(HasFocus3));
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
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid2));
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
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid3));
                }
            }
        }


        /// <summary>
        /// Yields NVector3.Invalid instead of converting when the display value is not valid.
        /// </summary>
        public override NVector3 BuildingValue =>
            DisplayValue.Value.IsValid()
                ? Converter.ToBuilding(DisplayValue)
                : NVector3.Invalid;


        public override string BindableText
        {
            get
            {
                // Precedence: the multiple-values text, then rejected input, then null when there
                // is no value, then the formatted DisplayValueX when unfocused. A focused box
                // shows the raw x in the current UI culture instead, so a culture with a decimal
                // comma shows 2.5 as 2,5, and NaN shows as empty.
                if (RepresentsDifferentValuesX)
                    return MultipleValuesText;
                if (DisplayValueIsInvalid)
                    return _proposedValue1; //this has to be returned even if the textbox does not have focus
                if (DisplayValue == null)
                    return null;
                var val = DisplayValue.Value;
                return !HasFocus
                    ? DisplayValue.DisplayValueX
                    : !double.IsNaN(val.x)
                        ? val.x.ToString(CultureInfo
                            .CurrentUICulture)
                        : null;
            }
            set
            {
                var result = ArithmeticParser.ParseExpression(value,
                    out var remark, UnitType.Length, DisplayFormatter.UnitsProfile);
                // A parse failure keeps the text, marks the field invalid and shows the parser's
                // remark.
                if (result == null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = remark;
                    return;
                }

                var disp = CheckForValidEntry(result.Value, NVector3.Component.X);
                // CheckForValidEntry returns null only when no field is invalid, so returning here
                // leaves no stale error flag behind.
                if (disp == null)
                    return;
                var bldg = Converter.ToBuilding(disp);
                // ValidChange receives the building-space value; any non-null string it returns is
                // treated as a rejection message.
                InvalidValueText = ValidChange?.Invoke(bldg);
                if (InvalidValueText != null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    return;
                }
                DisplayValueIsInvalid = false;
                UpdateValue(disp, bldg);
            }
        }


        public override DisplayCoordinate DisplayValue
        {
            get => _displayValue;
            protected set
            {
                // There is no equality guard; every assignment re-raises all three texts.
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
                // Same precedence as BindableText, applied to the Y component and its own focus
                // and invalid flags.
                if (RepresentsDifferentValuesY)
                    return MultipleValuesText;
                if (DisplayValueIsInvalid2)
                    return _proposedValue2; //this has to be returned even if the textbox does not have focus
                if (DisplayValue == null)
                    return null;
                var val = DisplayValue.Value;
                return !HasFocus2
                    ? DisplayValue.DisplayValueY
                    : !double.IsNaN(val.y)
                        ? val.y.ToString(CultureInfo
                            .CurrentUICulture)
                        : null;
            }
            set
            {
                // Same parse, check and validate sequence as the X setter, writing the Y flags and
                // text.
                var result = ArithmeticParser.ParseExpression(value,
                    out var remark, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (result == null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = remark;
                    return;
                }

                var disp = CheckForValidEntry(result.Value, NVector3.Component.Y);
                if (disp == null)
                    return;
                var bldg = Converter.ToBuilding(disp);
                InvalidValueText = ValidChange?.Invoke(bldg);
                if (InvalidValueText != null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    return;
                }
                DisplayValueIsInvalid2 = false;
                UpdateValue(disp, bldg);
            }
        }

        public override string BindableText3
        {
            get
            {
                // Same precedence as BindableText, applied to the Z component and its own focus
                // and invalid flags.
                if (RepresentsDifferentValuesZ)
                    return MultipleValuesText;
                if (DisplayValueIsInvalid3)
                    return _proposedValue3; //this has to be returned even if the textbox does not have focus
                if (DisplayValue == null)
                    return null;
                var val = DisplayValue.Value;
                return !HasFocus3
                    ? DisplayValue.DisplayValueZ
                    : !double.IsNaN(val.z)
                        ? val.z.ToString(CultureInfo
                            .CurrentUICulture)
                        : null;
            }

            set
            {
                // Same parse, check and validate sequence as the X setter, writing the Z flags and
                // text.
                var result = ArithmeticParser.ParseExpression(value,
                    out var remark, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (result == null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = remark;
                    return;
                }

                var disp = CheckForValidEntry(result.Value, NVector3.Component.Z);
                if (disp == null)
                    return;
                var bldg = Converter.ToBuilding(disp);
                InvalidValueText = ValidChange?.Invoke(bldg);
                if (InvalidValueText != null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    return;
                }
                DisplayValueIsInvalid3 = false;
                UpdateValue(disp, bldg);
            }
        }

        /// <summary>
        /// Replaces one component of the current DisplayValue with the parsed number and returns
        /// null when nothing would change. For example, with x = 10, typing 10 returns null and no
        /// update happens, while typing 12 returns (12, y, z). When the component is mixed, orig is
        /// NaN, and since NaN never equals anything the new value is always returned.
        /// </summary>
        protected DisplayCoordinate CheckForValidEntry(double parsedValue, NVector3.Component component)
        {
            DisplayCoordinate value;
            double orig;
            bool representsDiffValues;
            switch (component)
            {
                case NVector3.Component.X:
                    representsDiffValues = RepresentsDifferentValuesX;
                    value = new DisplayCoordinate(
                        new NVector3(parsedValue, DisplayValue.Value.y, DisplayValue.Value.z), DisplayFormatter);
                    orig = RepresentsDifferentValuesX ? double.NaN : DisplayValue.Value.x;
                    break;
                case NVector3.Component.Y:
                    representsDiffValues = RepresentsDifferentValuesY;
                    value = new DisplayCoordinate(
                        new NVector3(DisplayValue.Value.x, parsedValue, DisplayValue.Value.z), DisplayFormatter);
                    orig = RepresentsDifferentValuesY ? double.NaN : DisplayValue.Value.y;
                    break;
                case NVector3.Component.Z:
                    representsDiffValues = RepresentsDifferentValuesZ;
                    value = new DisplayCoordinate(
                        new NVector3(DisplayValue.Value.x, DisplayValue.Value.y, parsedValue), DisplayFormatter);
                    orig = RepresentsDifferentValuesZ ? double.NaN : DisplayValue.Value.z;
                    break;
                default:
                    // Components other than X, Y and Z are rejected.
                    throw new ArgumentException();
            }

            // When any field is flagged invalid, re-entering the original number still returns a
            // value, so the update runs and clears the error state.
            if (!representsDiffValues && !DisplayValueIsInvalid && !DisplayValueIsInvalid2 && !DisplayValueIsInvalid3 &&
                parsedValue == orig)
                return null;

            return value;
        }


        protected override void OnRefresh()
        {
            base.OnRefresh();
            var loc = DataSource.Invoke();
            // The building-space location is converted to display units for the text fields.
            DisplayValue = Converter.ToDisplayCoordinate(loc);
        }

        protected override double[] GetCurrentRawValues()
        {
            // Null is returned while any component is mixed or the value is not valid; otherwise
            // the three raw components are returned in x, y, z order.
            if (RepresentsDifferentValues)
                return null;
            var val = DisplayValue.Value;
            return !val.IsValid() ? null : new[] { val.x, val.y, val.z };
        }

        protected override void HandlePaste(double[] vals)
        {
            // A paste bypasses CheckForValidEntry and ValidChange and applies the values directly;
            // vals needs at least three entries.
            var disp = GetDisplayAndBuilding(vals, out var bldg);
            UpdateValue(disp, bldg);
        }

        protected DisplayCoordinate GetDisplayAndBuilding(double[] vals, out NVector3 bldg)
        {
            // This uses the converter's own formatter, whereas CheckForValidEntry uses the
            // DisplayFormatter property.
            var disp = new DisplayCoordinate(new NVector3(vals[0], vals[1], vals[2]), Converter.DisplayFormatter);
            bldg = Converter.ToBuilding(disp);
            return disp;
        }
    }
}
