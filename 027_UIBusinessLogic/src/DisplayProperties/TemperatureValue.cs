/*
 * Temperature display property that keeps a converted DisplayTemperature for the UI and uses the
 * Converter to turn it back into a building value. Text written to BindableText is parsed as an
 * arithmetic expression and checked against MinValue, MaxValue and ValidChange in building units.
 * Valid input is applied through UpdateValue; otherwise the text is kept as invalid, with an error
 * message. Any change of focus clears pending invalid text. A refresh reads DataSource and
 * converts it into the displayed temperature.
 */
using GARSALIA.Data.Metrology;
using System;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using System.Diagnostics;

namespace UI.BusinessLogic.DisplayProperties;

[DebuggerDisplay("{BindableText}")]
public class TemperatureValue : DoubleBuildingValue<DisplayTemperature>
{
    public TemperatureValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip, bool readOnly = false) : base(facade, label, toolTip, readOnly)
    {
    }

    private bool _hasFocus;
    private string _proposedValue;

    public override bool HasFocus
    {
        get => _hasFocus;
        set
        {
            if (_hasFocus == value)
                return;

            _hasFocus = value;
            // Entering or leaving the field drops rejected input and its error, so the stored
            // value shows again.
            _proposedValue = null;
            DisplayValueIsInvalid = false;
            InvalidValueText = null;
            RaisePropertyChanged(nameof(HasFocus));
            RaisePropertyChanged(nameof(BindableText));
        }
    }

    public override double? RawDisplayValue => DisplayValue?.Value;

    /// <summary>
    /// When there is no display value or no converter, the building value is 0.
    /// </summary>
    public override double BuildingValue => DisplayValue != null ? GetDataSourceValue(DisplayValue) : 0;

    public override DisplayTemperature DisplayValue
    {
        get => _displayValue;
        protected set
        {
            _displayValue = value;
            RaisePropertyChanged(nameof(BindableText));
            RaisePropertyChanged(nameof(RawDisplayValue));
        }
    }

    public override string BindableText
    {
        get
        {
            // When several differing values are shown, an unfocused field shows the watermark and
            // a focused field shows the multiple-values text.
            if (RepresentsDifferentValues)
            {
                if(!HasFocus)
                {
                    return DisplayProperty.MultipleWatermark;
                }

                return DataValue<double?>.MultipleValuesText;

            }

            if (DisplayValueIsInvalid)
            {
                // Rejected input is shown back to the user so it can be corrected.
                return _proposedValue;
            }

            if (HasFocus)
            {
                // While the field has focus, the raw number is shown instead of the formatted
                // text, so it can be edited.
                return RawValueString(DisplayValue?.Value);
            }

            return DisplayValue?.DisplayValue;
        }
        set
        {
            // On a parse failure the result is null, and errorMessage becomes the invalid text.
            double? answer = ArithmeticParser.ParseExpression(
                value,
                out string errorMessage,
                UnitType.Unitless,
                DisplayFormatter.UnitsProfile);

            if (answer == null)
            {
                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = errorMessage;
            }
            else
            {
                // Entering the number already shown does nothing. While mixed values or an error
                // are shown, the same number is still applied.
                if (!RepresentsDifferentValues && !DisplayValueIsInvalid && DisplayValue?.Value != null && answer.Value == DisplayValue.Value.Value)
                    return;

                DisplayTemperature proposedChange = new(answer.Value, DisplayFormatter);
                // The limits are checked in building units, after the parsed display number has
                // been converted.
                double proposedChangeBuildingAmount = GetDataSourceValue(proposedChange);
                if (proposedChangeBuildingAmount < MinValue)
                {
                    var minDisplayValue = Converter?.ToDisplay(MinValue);

                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    // The message shows the minimum converted back into display units. Without a
                    // converter, the generic invalid-value text is used instead.
                    InvalidValueText = minDisplayValue == null ? Strings.Invalid_value_ : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, minDisplayValue.DisplayValue);
                    return;
                }

                if (proposedChangeBuildingAmount > MaxValue)
                {
                    var maxDisplayValue = Converter?.ToDisplay(MaxValue);

                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = maxDisplayValue == null ? Strings.Invalid_value_ : string.Format(Strings.Value_cannot_be_greater_than__0_, maxDisplayValue.DisplayValue);
                    return;
                }

                // Any non-null result from ValidChange is the rejection message.
                InvalidValueText = ValidChange?.Invoke(proposedChangeBuildingAmount);
                if (InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    return;
                }


                DisplayValueIsInvalid = false;

                UpdateValue(proposedChange, proposedChangeBuildingAmount);
            }

        }
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        RaisePropertyChanged(nameof(BindableText));
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();
        var value = DataSource();
        DisplayValue = Converter?.ToDisplayTemperature(value);
    }

    private double GetDataSourceValue(DisplayTemperature displayTemperature)
    {
        return Converter?.ToBuilding(displayTemperature) ?? 0;
    }
}
