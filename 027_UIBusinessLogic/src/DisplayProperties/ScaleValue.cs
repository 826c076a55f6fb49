/*
 * Presents a building scale factor as editable textbox text, converting between the stored number
 * and a DisplayScale through the converter. A refresh reads DataSource into DisplayValue. The text
 * getter picks between the watermark, a rejected entry, the bare focused number and the formatted
 * unfocused text. Entered text is parsed, converted and checked against MinValue, MaxValue and the
 * ValidChange hook, and it reaches UpdateValue only after every check passes. Any other result
 * keeps the typed string and an error message until the text is corrected or focus changes.
 */
using System.Diagnostics;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties;

[DebuggerDisplay("{BindableText}")]
public class ScaleValue : DoubleBuildingValue<DisplayScale>
{
    private bool _hasFocus;
    private string _proposedValue;

    public ScaleValue(
        Func<IFacade> facade,
        Func<string> label,
        DisplayPropertyTooltip toolTip,
        bool readOnly = false)
        : base(facade, label, toolTip, readOnly)
    {
    }

    /// <summary>
    /// TRUE when the textbox is active (has keyboard focus).  This changes BindableText to
    /// display a value without units to make it easier to edit, etc.
    /// </summary>
    public override bool HasFocus
    {
        get => _hasFocus;
        set
        {
            // Setting focus to its current value is a no-op, so a pending rejected entry survives
            // repeated assignments.
            if (_hasFocus == value)
            {
                return;
            }

            _hasFocus = value;
            // A focus change drops the rejected text and its error, restoring the last accepted
            // value.
            _proposedValue = null;
            DisplayValueIsInvalid = false;
            InvalidValueText = null;
            RaisePropertyChanged(nameof(HasFocus));
            RaisePropertyChanged(nameof(BindableText));
        }
    }

    /// <summary>
    /// Recomputed from the current DisplayValue on every read through the converter.
    /// </summary>
    public override double BuildingValue => Converter.ToBuilding(DisplayValue);

    /// <summary>
    /// The scale value that should be displayed in the view
    /// </summary>
    public override DisplayScale DisplayValue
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
    /// The text displayed in the textbox on the
    /// page when you tab back to it.
    /// </summary>
    public override string BindableText
    {
        get
        {
            // When several differing values are selected, focus decides between the editable
            // multiple-values text and the watermark.
            if (RepresentsDifferentValues)
            {
                return HasFocus
                    ? MultipleValuesText
                    : MultipleWatermark;
            }

            // While invalid, the box keeps showing exactly what the user typed.
            if (DisplayValueIsInvalid)
            {
                return _proposedValue;
            }

            return HasFocus
                ? RawValueString(DisplayValue?.Value)
                : DisplayValue?.DisplayValue;
        }
        set
        {
            // A null result means the expression did not parse, and error holds the reason.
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

            // A value equal to the shown number is ignored unless the box is in the
            // multiple-values or invalid state, where even an equal value must go through to clear
            // that state.
            if (!RepresentsDifferentValues
                && !DisplayValueIsInvalid
                && DisplayValue?.Value.HasValue == true
                && doubleValue == DisplayValue.Value.Value)
            {
                return;
            }

            DisplayScale displayValue = new(doubleValue.Value, DisplayFormatter);
            // MinValue and MaxValue are compared against this converted number, not against the
            // typed one.
            double newValue = Converter.ToBuilding(displayValue);
            if (newValue < MinValue)
            {
                // The message shows the limit in display form, or generic invalid text when no
                // converter is available.
                DisplayScale dispMinValue = Converter?.ToDisplayScale(MinValue);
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
                DisplayScale dispMaxValue = Converter?.ToDisplayScale(MaxValue);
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
                // A non-null string from ValidChange rejects the value and becomes the error text.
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

    protected override void OnRefresh()
    {
        base.OnRefresh();
        double? scale = DataSource();
        // A null converter leaves DisplayValue null.
        DisplayValue = Converter?.ToDisplayScale(scale);
    }

    /// <summary>
    /// Fired when the culture has been changed
    /// </summary>
    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        RaisePropertyChanged(nameof(BindableText));
    }
}
