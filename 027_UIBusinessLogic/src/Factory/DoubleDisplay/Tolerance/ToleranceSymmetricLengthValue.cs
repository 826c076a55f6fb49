/*
 * A length editor whose text setter parses user input as a length expression and validates the
 * result. It checks the data-side minimum, the maximum and an optional custom check, and only then
 * commits the value through UpdateValue. Rejected input is kept in _proposedValue, so the getter
 * can echo back exactly what was typed while an error text is shown.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Factory.DoubleDisplay.Tolerance
{
    public class ToleranceSymmetricLengthValue : LengthValue
    {
        public ToleranceSymmetricLengthValue(Func<IFacade> facade, Func<string> label,
            DisplayPropertyTooltip toolTip, bool readOnly = false) : base(facade, label, toolTip, readOnly)
        {
        }

        public override string BindableText
        {
            get
            {
                // When several objects disagree, a focused editor shows the multiple-values text
                // for editing and an unfocused one shows the watermark.
                if (RepresentsDifferentValues)
                    return HasFocus ? MultipleValuesText : DisplayProperty.MultipleWatermark;

                if (DisplayValueIsInvalid)
                    return _proposedValue;

                // While focused, the raw number is shown with up to 13 decimals and no unit
                // formatting; unfocused, the formatted display text is shown.
                return HasFocus ? DisplayValue?.Value?.ToString("0.#############") ?? "" :
                    DisplayValue?.DisplayValue;
            }
            set
            {
                var v = ArithmeticParser.ParseExpression(value, out var invalidValue, UnitType.Length,
                    DisplayFormatter.UnitsProfile, false);
                // For unparseable input, blank text is stored but not flagged, so clearing the
                // field raises no error; any other text sets the invalid flag and the parser's
                // message.
                if (!v.HasValue)
                {
                    _proposedValue = value;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        DisplayValueIsInvalid = true;
                        InvalidValueText = invalidValue;
                    }

                    return;
                }

                // Skips the update when the parsed number equals the current value, e.g. retyping
                // 5 over a shown 5, unless the field is in a multi-value or invalid state.
                if (!RepresentsDifferentValues && !DisplayValueIsInvalid &&
                    DisplayValue?.Value.HasValue == true && v.Value == (double)DisplayValue.Value.Value)
                    return;


                var dis = new DisplayLength(v.Value, DisplayFormatter);

                // Range checks run on the data-side value, while each error message converts the
                // violated bound back to display text.
                var dataValue = GetDataSourceValue(dis);

                if (dataValue < MinValue)
                {
                    var minDisplay = Converter?.ToDisplay(MinValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = minDisplay == null
                        ? Strings.Invalid_value_
                        : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, minDisplay.DisplayValue);
                    return;
                }

                if (dataValue > MaxValue)
                {
                    var maxDisplay = Converter?.ToDisplay(MaxValue);
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = maxDisplay == null
                        ? Strings.Invalid_value_
                        : string.Format(Strings.Value_cannot_be_greater_than__0_, maxDisplay.DisplayValue);
                    return;
                }

                InvalidValueText = ValidChange?.Invoke(dataValue);
                if (InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                DisplayValueIsInvalid = false;
                UpdateValue(dis, dataValue);
            }
        }
    }
}
