/*
 * Presents a building pressure as editable textbox text, converting between the stored number and
 * a DisplayPressure through the facade's Converter. OnRefresh reads the number from DataSource and
 * wraps it for display. The BindableText getter shows formatted text when the box is unfocused and
 * the bare number while it is focused. The setter parses typed text and keeps the typed string
 * with an error message if parsing fails, if the value falls outside MinValue/MaxValue after
 * conversion, or if ValidChange refuses it. Otherwise it passes both the display and the converted
 * value to UpdateValue, and a focus change discards any rejected entry.
 */
using System.Diagnostics;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties;

[DebuggerDisplay("{BindableText}")]
public class PressureValue : DoubleBuildingValue<DisplayPressure>
{
    private bool _hasFocus;
    /// <summary>
    /// Holds the text the user typed when it was rejected, so the box can show it back while
    /// DisplayValueIsInvalid is true; it is reset to null whenever focus changes.
    /// </summary>
    private string _proposedValue;

    public PressureValue(
        Func<IFacade> facade,
        Func<string> label,
        DisplayPropertyTooltip toolTip,
        bool readOnly = false)
        : base(facade, label, toolTip, readOnly)
    {
    }

    public override bool HasFocus
    {
        get => _hasFocus;
        set
        {
            // Returning early keeps a repeated assignment from clearing a pending invalid entry or
            // raising notifications for nothing.
            if (_hasFocus == value)
            {
                return;
            }

            _hasFocus = value;
            // Entering or leaving the box abandons a rejected entry, so the text falls back to the
            // last accepted value.
            _proposedValue = null;
            DisplayValueIsInvalid = false;
            InvalidValueText = null;
            RaisePropertyChanged(nameof(HasFocus));
            RaisePropertyChanged(nameof(BindableText));
        }
    }

    public override double? RawDisplayValue => DisplayValue?.Value;

    /// <summary>
    /// Yields 0 both when nothing is displayed and when GetDataSourceValue finds no converter.
    /// </summary>
    public override double BuildingValue =>
        DisplayValue is not null ? GetDataSourceValue(DisplayValue) : 0;

    /// <summary>
    /// The pressure value that should be displayed in the view
    /// </summary>
    public override DisplayPressure DisplayValue
    {
        get => _displayValue;
        protected set
        {
            _displayValue = value;
            RaisePropertyChanged(nameof(BindableText));
            RaisePropertyChanged(nameof(RawDisplayValue));
        }
    }

    /// <summary>
    /// The text displayed in the textbox on the
    /// page when you tab back to it.
    /// </summary>
    public override string BindableText
    {
        get
        {
            // With several differing values selected, the focused box shows MultipleValuesText and
            // the unfocused box shows the watermark.
            if (RepresentsDifferentValues)
            {
                return HasFocus
                    ? MultipleValuesText
                    : MultipleWatermark;
            }

            if (DisplayValueIsInvalid)
            {
                return _proposedValue;
            }

            // Focused editing shows the plain number without units; unfocused display uses the
            // formatter's text.
            return HasFocus
                ? RawValueString(DisplayValue?.Value)
                : DisplayValue?.DisplayValue;
        }
        set
        {
            // Parsed as a unitless expression; a null result means failure, with the reason in
            // error.
            double? doubleValue = ArithmeticParser.ParseExpression(
                value,
                out string error,
                UnitType.Unitless,
                DisplayFormatter.UnitsProfile);
            if (doubleValue == null)
            {
                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = error;
                return;
            }

            // Retyping the shown number, for example 12 over 12, changes nothing; the shortcut is
            // skipped in the multiple-values or invalid state so those states still get resolved.
            if (!RepresentsDifferentValues
                && !DisplayValueIsInvalid
                && DisplayValue?.Value.HasValue == true
                && doubleValue == DisplayValue.Value.Value)
            {
                return;
            }

            DisplayPressure displayValue = new(doubleValue.Value, DisplayFormatter);
            // Limits are checked in building units, so the display number is converted before the
            // comparison.
            double newValue = GetDataSourceValue(displayValue);
            if (newValue < MinValue)
            {
                // The limit is converted back for the message, with generic text used when there
                // is no converter.
                DisplayPressure dispMinValue = Converter?.ToDisplayPressure(MinValue);
                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = dispMinValue != null
                    ? string.Format(
                        PropertyStrings.Value_cannot_be_less_than__0_,
                        dispMinValue.DisplayValue)
                    : Strings.Invalid_value_;
            }
            else if (newValue > MaxValue)
            {
                DisplayPressure dispMaxValue = Converter?.ToDisplayPressure(MaxValue);
                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = dispMaxValue != null
                    ? string.Format(
                        Strings.Value_cannot_be_greater_than__0_,
                        dispMaxValue.DisplayValue)
                    : Strings.Invalid_value_;
            }
            else
            {
                // ValidChange returns null to accept and a message to reject; with no hook set,
                // the change is accepted.
                InvalidValueText = ValidChange?.Invoke(newValue);
                if (InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                DisplayValueIsInvalid = false;
                UpdateValue(displayValue, newValue);
            }
        }
    }

    /// <summary>
    /// Fired when the culture has been changed
    /// </summary>
    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        RaisePropertyChanged(nameof(BindableText));
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();
        double? pressure = DataSource();
        // Without a converter, DisplayValue becomes null and the text falls back to null.
        DisplayValue = Converter?.ToDisplayPressure(pressure);
    }

    private double GetDataSourceValue(DisplayPressure displayTemperature) =>
        Converter?.ToBuilding(displayTemperature) ?? 0;
}
