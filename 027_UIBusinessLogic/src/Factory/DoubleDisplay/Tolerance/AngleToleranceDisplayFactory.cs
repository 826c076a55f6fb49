/*
 * Supplies angle tolerance display values and a symmetric-tolerance angle value whose text editing
 * rejects negative input. The factory mirrors AngleDisplayFactory: it converts through the
 * facade's building converter and hands merging to that factory's static helper.
 * ToleranceSymmetricAngleValue overrides BindableText. Its getter picks what to show from the
 * focus, multi-value and invalid states. Its setter parses the typed expression, converts it to
 * building units and checks it against MinValue, MaxValue and the ValidChange hook before it
 * commits through UpdateValue.
 */
namespace UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;

using DisplayProperties;
using Interfaces;
using Interfaces.Data;
using Interfaces.UI;
using Localization;
using GARSALIA.Data.Metrology;
using Strings = UI.Localization.Strings;

public class AngleToleranceDisplayFactory : IDoubleDisplayTolFactory
{
    private readonly IFacade _facade;
    private readonly Func<IFacade, IMultiPanel> _getMultiPanel;

    public AngleToleranceDisplayFactory(IFacade facade, Func<IFacade, IMultiPanel> getMultiPanel)
    {
        _facade = facade;
        _getMultiPanel = getMultiPanel;
    }

    public IDoubleDisplayValue CreateDisplayProperty(
       Func<string> label,
       bool isReadOnly)
    {
        return new AngleValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
    }

    public string GetToleranceLabel()
    {
        // The tolerance label is fixed to the localized angle tolerance text, whatever property
        // label is in use.
        return PropertyStrings.Angle_Tolerance;
    }

    public IDoubleDisplayValue CreateSymmetricDisplayProperty(Func<string> label, bool isReadOnly)
    {
        return new ToleranceSymmetricAngleValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
    }

    public string ConvertValueToDisplay(double? value)
    {
        return _facade.Building.Converter.ToDisplayAngle(value).DisplayValue;
    }

    public IDoubleDisplayValue CreateMultiDisplayValue(IEnumerable<IDoubleDisplayValue> displayProperties)
    {
        // Uses the angle merge logic, so every entry must be an AngleValue;
        // ToleranceSymmetricAngleValue qualifies because it derives from it.
        return AngleDisplayFactory.CreateMultiAngleValue(displayProperties, _getMultiPanel, _facade);
    }

    public double? ConvertValueToDisplayUnit(double? value)
    {
        return _facade.Building.Converter.ToDisplayAngle(value).Value;
    }
}

public class ToleranceSymmetricAngleValue : AngleValue
{
    public ToleranceSymmetricAngleValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip, bool readOnly = false) :
        base(facade, label, toolTip, readOnly)
    {
    }

    public override string BindableText
    {
        get
        {
            // When several differing values are shown, the watermark appears while unfocused and
            // the editable multiple-values text appears while focused.
            if (RepresentsDifferentValues)
            {
                if (!HasFocus)
                    return MultipleWatermark;

                return MultipleValuesText;
            }

            // Rejected input is shown back exactly as typed so the user can correct it.
            if (DisplayValueIsInvalid)
                return _proposedValue;

            // While editing, the bare number is shown without unit formatting and with up to 13
            // decimals, so 12.5 becomes "12.5". A missing value shows as an empty string.
            if (HasFocus)
                return DisplayValue?.Value?.ToString("0.#############") ?? "";

            return DisplayValue?.DisplayValue;
        }

        set
        {
            // Parses the text as an angle expression in the formatter's units profile, and
            // negative results are rejected at this step.
            var proposedValue = ArithmeticParser.ParseExpression(value, out var error, UnitType.Angle, DisplayFormatter.UnitsProfile, allowNegatives: false);

            // Unparseable text is kept for redisplay. Blank text returns without being marked
            // invalid, while any other text records the parser's error message.
            if (proposedValue == null)
            {
                _proposedValue = value;

                if (!string.IsNullOrWhiteSpace(value))
                {
                    DisplayValueIsInvalid = true;
                    InvalidValueText = error;
                }

                return;
            }

            // Skips the update when a single, valid current value already equals the parsed
            // number, so UpdateValue is not called again for the same number.
            if (!this.RepresentsDifferentValues && !this.DisplayValueIsInvalid && this.DisplayValue?.Value is not null && proposedValue == this.DisplayValue?.Value!.Value)
                return;

            var proposed = new DisplayAngle(proposedValue.Value, DisplayFormatter);

            // The limits are held in building units, so the proposed display angle is converted
            // before the comparison.
            double proposedBuilding = Converter.ToBuilding(proposed);
            if (proposedBuilding < MinValue)
            {
                // The limit is converted back to a display angle so the message can quote it, and
                // a null converter falls back to the generic invalid text. The MaxValue branch
                // below does the same.
                var min = Converter?.ToDisplayAngle(MinValue);

                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = min == null
                    ? Strings.Invalid_value_
                    : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, min.DisplayValue);

                return;
            }

            if (proposedBuilding > MaxValue)
            {
                var max = Converter?.ToDisplayAngle(MaxValue);

                _proposedValue = value;
                DisplayValueIsInvalid = true;
                InvalidValueText = max == null
                    ? Strings.Invalid_value_
                    : string.Format(Strings.Value_cannot_be_greater_than__0_, max.DisplayValue);

                return;
            }

            // ValidChange is an optional hook that returns error text or null; with no hook the
            // error text is null and the change passes.
            InvalidValueText = ValidChange?.Invoke(proposedBuilding);
            if (InvalidValueText != null)
            {
                _proposedValue = value;
                DisplayValueIsInvalid = true;
                return;
            }

            // Every check has passed, so the invalid flag is cleared before both the display and
            // building values are committed.
            DisplayValueIsInvalid = false;
            UpdateValue(proposed, proposedBuilding);
        }
    }
}
