/*
 * Edits one time quantity for a property grid. The display side holds a DisplayTime made through
 * Converter, and BuildingValue converts it back to the data-source unit. Text typed into
 * BindableText is parsed as a unitless arithmetic expression, then checked against MinValue,
 * MaxValue and the optional ValidChange callback before UpdateValue commits it. Rejected text is
 * kept in _proposedValue so the field keeps showing what was typed. OnRefresh reloads from
 * DataSource, and the DisplayValue setter raises the notifications that redraw the bound text.
 */
using System;
using System.Diagnostics;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
    [DebuggerDisplay("{BindableText}")]
    public class TimeValue : DoubleBuildingValue<DisplayTime>
    {
        #region Constructors ----------------------------------------
        public TimeValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip = DisplayPropertyTooltip.None, bool readOnly = false)
            : base(facade, label, toolTip, readOnly)
        {
        }
        #endregion

        #region IDisplayPropertyItem Interface ------------------
        private bool _hasFocus;
        /// <summary>
        /// Any focus change discards a rejected entry and its error. BindableText is raised because
        /// its getter shows the raw number while focused and the formatted text otherwise.
        /// </summary>
        public override bool HasFocus
        {
            get => _hasFocus;
            set
            {
                if (_hasFocus == value) { return; }

                _hasFocus = value;
                _proposedValue = null;
                DisplayValueIsInvalid = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus));
                RaisePropertyChanged(nameof(BindableText));
            }
        }
        #endregion

        #region public properties
        public override double? RawDisplayValue => DisplayValue?.Value;

        /// <summary>
        /// Returns 0 when there is no display value, and also when Converter is null (see
        /// GetDataSourceValue).
        /// </summary>
        public override double BuildingValue
        {
            get
            {
                if (DisplayValue != null)
                    return GetDataSourceValue(DisplayValue);
                else
                    return 0d;
            }
        }

        public override DisplayTime DisplayValue
        {
            get => _displayValue;
            protected set
            {
                _displayValue = value;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(BindableText));
                RaisePropertyChanged(nameof(RawDisplayValue));
            }
        }

        public override string BindableText
        {
            // Checks run in this order: a mixed selection first (the multiple-values text while
            // focused, the watermark otherwise), then rejected text, then the raw number while
            // editing, else the formatted display text.
            get => RepresentsDifferentValues ?
            (HasFocus ? DataValue<double?>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
            (DisplayValueIsInvalid ? _proposedValue :
            (HasFocus ? RawValueString(DisplayValue?.Value) : DisplayValue?.DisplayValue));
            set
            {
                var val = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Unitless, DisplayFormatter.UnitsProfile);

                if (val == null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                // Retyping the current number is ignored, but only when nothing is flagged
                // invalid. That way, re-entering the old value after an error still reaches the
                // clearing step below.
                if (!RepresentsDifferentValues && !DisplayValueIsInvalid && DisplayValue?.Value != null && val.Value == DisplayValue.Value.Value)
                {
                    return;
                }

                // The parsed number is taken as a display-unit time and converted to the
                // data-source unit, so MinValue and MaxValue are compared in that unit.
                var length = new DisplayTime(val.Value, DisplayFormatter);
                var parsedValue = GetDataSourceValue(length);

                // The bounds are inclusive: a value equal to MinValue or MaxValue passes. With no
                // Converter, the generic invalid message is used instead of naming the limit.
                if (parsedValue < MinValue)
                {
                    var invalidString = Converter?.ToDisplayTime(MinValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = invalidString == null ? Strings.Invalid_value_ :string.Format(
                        PropertyStrings.Value_cannot_be_less_than__0_, invalidString.DisplayValue);
                    return;
                }

                if (parsedValue > MaxValue)
                {
                    var invalidString = Converter?.ToDisplayTime(MaxValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = invalidString == null ? Strings.Invalid_value_ : string.Format(
                        Strings.Value_cannot_be_greater_than__0_, invalidString.DisplayValue);
                    return;
                }

                // ValidChange is optional, and a null result means the change is accepted. The
                // assignment also overwrites any earlier error text.
                InvalidValueText = ValidChange?.Invoke(parsedValue);
                if (InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                DisplayValueIsInvalid = false;
                UpdateValue(length, parsedValue);
            }
        }
        #endregion

        #region Methods ------------------------------------------
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(BindableText));
        }

        /// <summary>
        /// If Converter is null, DisplayValue becomes null and the text shows nothing.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();
            var val = DataSource();
            DisplayValue = Converter?.ToDisplayTime(val);
        }
        #endregion

        /// <summary>
        /// Holds the rejected text while DisplayValueIsInvalid is set. Focus changes clear it.
        /// </summary>
        private string _proposedValue;

        private double GetDataSourceValue(DisplayTime displayLength)
        {
            return Converter?.ToBuilding(displayLength) ?? 0d;
        }
    }
}
