/*
 * Edits a three-component length vector as three separate text fields, each with its own focus
 * flag, rejected-text buffer and invalid flag. Each text setter parses the entry as a length
 * expression and passes it to CheckForValidEntry, which builds a candidate vector by replacing one
 * component of the current display vector. The candidate is converted to building units, offered
 * to the ValidChange hook and then committed through UpdateValue. Rejected text stays in the
 * matching proposed field so the getter echoes it back until focus changes. OnRefresh reloads the
 * vector from DataSource, and paste writes all three components at once.
 */
using System;
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    public class FreeVectorValue : VectorValue<NVector3, DisplayFreeVector>
    {
        /// <summary>
        /// Hold the raw text of a rejected entry for x, y and z; a getter returns one only while
        /// its component's invalid flag is set, and any focus change on that field clears it.
        /// </summary>
        protected string _proposedValue1;
        protected string _proposedValue2;
        protected string _proposedValue3;

        private bool _hasFocus1;
        private bool _hasFocus2;
        private bool _hasFocus3;
        /// <summary>
        /// The x component uses the base DisplayValueIsInvalid flag; these two add the matching
        /// flags for y and z.
        /// </summary>
        private bool _isInvalidValue2;
        private bool _isInvalidValue3;

        public FreeVectorValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = false)
            : base(facade, label, tooltip, readOnly)
        { }

        /// <summary>
        /// Toggling focus discards any rejected entry and raises BindableText so the field switches
        /// between raw and formatted text; InvalidValueText is shared by all three fields, so a
        /// focus change on any one of them clears the message for all.
        /// </summary>
        public override bool HasFocus
        {
            get => _hasFocus1;
            set
            {
                if (_hasFocus1 == value) return;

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
                if (_hasFocus2 == value) return;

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
                if (_hasFocus3 == value) return;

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
        /// Converts the current display vector on every read, so it always follows DisplayValue.
        /// </summary>
        public override NVector3 BuildingValue
        {
            get { return Converter.ToBuilding(DisplayValue); }
        }

        public override string BindableText
        {
            get
            {
                // Precedence: multiple selection first, then rejected text, then null for no
                // value, then the raw x in the current culture while focused (null if the vector
                // is not valid), else the formatted x.
                if (RepresentsDifferentValues) return MultipleValuesText;
                if (DisplayValueIsInvalid) return _proposedValue1;
                if (DisplayValue == null) return null;

                var vector = DisplayValue.Value;
                if (HasFocus) return vector.IsValid() ? vector.x.ToString(CultureInfo.CurrentCulture) : null;
                return DisplayValue.DisplayValueX;
            }
            set
            {
                // Parses in the formatter's units profile; null means the text did not parse, and
                // invalidText carries the reason shown to the user.
                double? vector1X = ArithmeticParser.ParseExpression(value, out string invalidText, UnitType.Length, DisplayFormatter.UnitsProfile, false);
                if (vector1X == null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = invalidText;
                    return;
                }

                // Re-show the current value if the user enters the same value
                var fromDisplay = CheckForValidEntry(vector1X.Value, NVector3.Component.X);
                // Null is only returned when no component is flagged invalid, so leaving here
                // never hides a pending error.
                if (fromDisplay == null) return;

                var newBuildingValue = Converter.ToBuilding(fromDisplay);
                // The hook sees the whole building-unit vector, not just x; a non-null string is
                // the rejection message, and a null result or a missing hook means accept.
                InvalidValueText = ValidChange?.Invoke(newBuildingValue);
                if (InvalidValueText != null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                DisplayValueIsInvalid = false;
                // Both the display and building forms are handed on so the base class need not
                // convert again.
                UpdateValue(fromDisplay, newBuildingValue);
            }
        }

        /// <summary>
        /// A change to any component can alter every field, so all three texts are re-raised
        /// together.
        /// </summary>
        public override DisplayFreeVector DisplayValue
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

        /// <summary>
        /// Same flow as BindableText but for y, using HasFocus2, DisplayValueIsInvalid2 and
        /// _proposedValue2; the multiple-selection check comes first in all three getters.
        /// </summary>
        public override string BindableText2
        {
            get
            {
                if (RepresentsDifferentValues) return MultipleValuesText;
                if (DisplayValueIsInvalid2) return _proposedValue2;
                if (DisplayValue == null) return null;

                var vector = DisplayValue.Value;
                if (HasFocus2) return vector.IsValid() ? vector.y.ToString(CultureInfo.CurrentCulture) : null;
                return DisplayValue.DisplayValueY;
            }
            set
            {
                double? vector1Y = ArithmeticParser.ParseExpression(value, out string invalidText, UnitType.Length, DisplayFormatter.UnitsProfile, false);
                if (vector1Y == null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = invalidText;
                    return;
                }

                // Re-show the current value if the user enters the same value
                var fromDisplay = CheckForValidEntry(vector1Y.Value, NVector3.Component.Y);
                if (fromDisplay == null) return;

                var newBuildingValue = Converter.ToBuilding(fromDisplay);
                InvalidValueText = ValidChange?.Invoke(newBuildingValue);
                if (InvalidValueText != null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    return;
                }

                DisplayValueIsInvalid2 = false;
                UpdateValue(fromDisplay, newBuildingValue);
            }
        }

        /// <summary>
        /// Same flow as BindableText but for z, with its own focus flag, invalid flag and proposed
        /// text.
        /// </summary>
        public override string BindableText3
        {
            get
            {
                if (RepresentsDifferentValues) return MultipleValuesText;
                if (DisplayValueIsInvalid3) return _proposedValue3;
                if (DisplayValue == null) return null;

                var vector = DisplayValue.Value;
                if (HasFocus3) return vector.IsValid() ? vector.z.ToString(CultureInfo.CurrentCulture) : null;
                return DisplayValue.DisplayValueZ;
            }
            set
            {
                double? vector1Z = ArithmeticParser.ParseExpression(value, out string invalidText, UnitType.Length, DisplayFormatter.UnitsProfile, false);
                if (vector1Z == null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = invalidText;
                    return;
                }

                // Re-show the current value if the user enters the same value
                var fromDisplay = CheckForValidEntry(vector1Z.Value, NVector3.Component.Z);
                if (fromDisplay == null) return;

                var newBuildingValue = Converter.ToBuilding(fromDisplay);
                InvalidValueText = ValidChange?.Invoke(newBuildingValue);
                if (InvalidValueText != null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    return;
                }

                DisplayValueIsInvalid3 = false;
                UpdateValue(fromDisplay, newBuildingValue);
            }
        }

        /// <summary>
        /// Requires DisplayValue to be set, because the two untouched components are copied from
        /// it; for example, with a current vector of (1, 2, 3), entering 5 for Y yields (1, 5, 3).
        /// Any other component value throws ArgumentException.
        /// </summary>
        private DisplayFreeVector CheckForValidEntry(double parsedValue, NVector3.Component component)
        {
            DisplayFreeVector proposedVector;
            double oldValue;

            switch (component)
            {
                case NVector3.Component.X:
                    proposedVector = new DisplayFreeVector(
                        new NVector3(parsedValue, DisplayValue.Value.y, DisplayValue.Value.z),
                        DisplayFormatter);
                    oldValue = DisplayValue.Value.x;
                    break;
                case NVector3.Component.Y:
                    proposedVector = new DisplayFreeVector(
                        new NVector3(DisplayValue.Value.x, parsedValue, DisplayValue.Value.z),
                        DisplayFormatter);
                    oldValue = DisplayValue.Value.y;
                    break;
                case NVector3.Component.Z:
                    proposedVector = new DisplayFreeVector(
                        new NVector3(DisplayValue.Value.x, DisplayValue.Value.y, parsedValue),
                        DisplayFormatter);
                    oldValue = DisplayValue.Value.z;
                    break;
                default:
                    throw new ArgumentException();
            }

            // Re-show the current value if the user enters the same value
            if (!RepresentsDifferentValues &&
                !DisplayValueIsInvalid &&
                !DisplayValueIsInvalid2 &&
                !DisplayValueIsInvalid3 &&
                parsedValue == oldValue)
            {
                // Null means "no change"; for example, re-entering 2 for Y on (1, 2, 3) returns
                // null. If any field is flagged invalid, or the selection holds several values, an
                // equal entry still produces a vector, so re-typing the original value clears a
                // stuck error.
                return null;
            }

            return proposedVector;
        }

        /// <summary>
        /// The DisplayValue assignment raises all three texts, so every field picks up the
        /// refreshed vector.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();
            var newBuildingValue = DataSource();
            DisplayValue = Converter.ToDisplayFreeVector(newBuildingValue);
        }

        /// <summary>
        /// Supplies display-unit x, y and z for copying, or null for a multiple selection or an
        /// invalid vector.
        /// </summary>
        protected override double[] GetCurrentRawValues()
        {
            if (RepresentsDifferentValues) return null;
            var val = DisplayValue.Value;
            return val.IsValid() ? new double[] { val.x, val.y, val.z } : null;
        }

        /// <summary>
        /// Values are taken as display units and committed directly through UpdateValue without
        /// going through ValidChange or the per-field invalid flags.
        /// </summary>
        protected override void HandlePaste(double[] vals)
        {
            DisplayFreeVector converted = GetDisplayAndBuilding(vals, out NVector3 fromDisplay);
            UpdateValue(converted, fromDisplay);
        }

        /// <summary>
        /// Needs at least three elements; vals[0..2] become x, y and z, and bldg receives the
        /// building-unit form of the same vector.
        /// </summary>
        protected DisplayFreeVector GetDisplayAndBuilding(double[] vals, out NVector3 bldg)
        {
            DisplayFreeVector converted = new DisplayFreeVector(new NVector3(vals[0], vals[1], vals[2]), Converter.DisplayFormatter);
            bldg = Converter.ToBuilding(converted);
            return converted;
        }
    }
}
