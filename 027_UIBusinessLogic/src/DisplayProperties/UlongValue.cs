/*
 * Edits an unsigned 64-bit integer through one text field. Text set on BindableText goes to
 * ValidateEnteredTextAsUlong, which parses it as an integer arithmetic expression, clamps it to
 * MinValue and MaxValue, and asks ValidChange. The setter then either keeps the text as a rejected
 * proposal with an error message or passes the value to UpdateValue. UpdateValue stores the value
 * and runs a change command. OnRefresh pulls the value back from DataSource, and any focus change
 * discards a rejected proposal.
 */
namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Drawing.Drawing2D;
using GARSALIA.Instruments.Interface;
using Interfaces;
using Interfaces.Commands.Base;
using Interfaces.Data;
using Interfaces.Enums;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using Localization;
using Strings = UI.Localization.Strings;

public class UlongValue : TextEntryValue<ulong, ulong?>
{
    private bool _hasFocus;
    private ulong? _displayValue;
    /// <summary>
    /// Holds text that failed validation; BindableText echoes it while DisplayValueIsInvalid is
    /// set, so the user's entry stays visible.
    /// </summary>
    private string _proposedValue;

    public ulong StepSize { get; set; } = 1;

    public UlongValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool isReadOnly = false)
        : base(facade, label, tooltip, isReadOnly)
    {
        // By default the range is the whole ulong range, so the range checks only matter when a
        // caller narrows MinValue or MaxValue.
        this.MaxValue = ulong.MaxValue;
        this.MinValue = 0;
    }

    public override bool HasFocus
    {
        get => this._hasFocus;
        set
        {
            if (this._hasFocus == value)
                return;

            this._hasFocus = value;
            // Gaining or losing focus drops a rejected entry and its error, so the field shows the
            // stored value again.
            this._proposedValue = null;
            this.DisplayValueIsInvalid = false;
            this.InvalidValueText = null;

            this.RaisePropertyChanged(nameof(this.HasFocus));
            this.RaisePropertyChanged(nameof(this.BindableText));
        }
    }

    /// <summary>
    /// A null display value is reported as ulong.MaxValue.
    /// </summary>
    public override ulong BuildingValue => this.DisplayValue ?? ulong.MaxValue;

    public ulong? DisplayValue
    {
        get => this._displayValue;
        protected set
        {
            this._displayValue = value;
            this.RaisePropertyChanged(nameof(this.BindableText));
        }
    }

    public override string BindableText
    {
        get
        {
            if (this.RepresentsDifferentValues)
            {
                return this.HasFocus ? DataValue<ulong?>.MultipleValuesText : DisplayProperty.MultipleWatermark;
            }

            // N0 groups thousands with no decimals, for example 1234567 shows as 1,234,567 in an
            // en-US culture; null shows NullText.
            return this.DisplayValueIsInvalid ? this._proposedValue : UlongValue.RawValueString(this.DisplayValue);
        }
        set
        {
            this.InvalidValueText = null;
            // A parse error set by the helper is kept by the ?? below; only a rejection with no
            // message gets the generic text.
            if (!this.ValidateEnteredTextAsUlong(false, value, out var validValue, this.DisplayValue, this.MinValue, this.MaxValue) || validValue == null)
            {
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = this.InvalidValueText ?? Strings.Value_is_invalid_;
                return;
            }

            // Re-entering the stored value does nothing unless a mixed selection or a pending
            // error must be cleared.
            if (!this.RepresentsDifferentValues && !this.DisplayValueIsInvalid && validValue == this.DisplayValue)
            {
                return;
            }

            // The helper has already clamped entries, so this and the next branch are reached only
            // when an entry equal to the current value came back unclamped and lies outside the
            // range.
            if (validValue < this.MinValue)
            {
                // The limit is formatted through the converter for the message; with no converter
                // the generic text is shown.
                DisplayLength test = this.Converter?.ToDisplay(this.MinValue);
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = test == null
                    ? Strings.Invalid_value_
                    : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, test.DisplayValue);
                return;
            }

            if (validValue > this.MaxValue)
            {
                DisplayLength test = this.Converter?.ToDisplay(this.MaxValue);
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = test == null
                    ? Strings.Invalid_value_
                    : string.Format(Strings.Value_cannot_be_greater_than__0_, test.DisplayValue);
                return;
            }

            this.InvalidValueText = this.ValidChange?.Invoke(validValue.Value);
            if (this.InvalidValueText != null)
            {
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                return;
            }

            this.DisplayValueIsInvalid = false;
            this.UpdateValue(validValue);
        }
    }

    /// <summary>
    /// The value is stored first. For a non-null value CommandWhenChanged is tried; when it gives
    /// no command, OnUserChanged is tried. A command's description is updated before it runs.
    /// </summary>
    public void UpdateValue(ulong? newValue)
    {
        this.DisplayValue = newValue;
        ICommandBase command = null;
        if (newValue != null)
        {
            command = this.CommandWhenChanged?.Invoke(newValue.Value);
        }

        command = command ?? this.OnUserChanged?.Invoke();
        if (command != null)
        {
            this.UpdateCommandDescriptionIfNeeded(command);
            command.Run();
        }
    }

    protected static string RawValueString(ulong? rawValue)
        => rawValue?.ToString("N0") ?? DisplayTypeBase.NullText;

    protected override void OnRefresh()
    {
        base.OnRefresh();
        ulong? v = this.DataSource();
        // Only a changed source value is assigned, so an unchanged refresh raises no BindableText
        // notification.
        if (v != this.DisplayValue)
        {
            this.DisplayValue = this.DataSource();
        }
    }

    /// <summary>
    /// When allowPartialInput is false, a parse failure marks the field invalid with the parser's
    /// message; when it is true, the method only returns false.
    /// </summary>
    private bool ValidateEnteredTextAsUlong(bool allowPartialInput, string candidateTextInDisplay, out ulong? validValue, ulong? currentDisplayValue, ulong minValue, ulong maxValue)
    {
        validValue = null;
        UnitType unitType = UnitType.Unitless;

        double? unitlessValue = ArithmeticParser.ParseExpression(candidateTextInDisplay, out string error, 
            unitType, this.DisplayFormatter.UnitsProfile, wantsIntegerResult: true);
        if (unitlessValue == null)
        {
            if (!allowPartialInput)
            {
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = error;
            }

            return false;
        }

        // The cast truncates, and the tolerance test rejects any non-integer result: 2.5 becomes
        // 2, differs by 0.5 and fails.
        validValue = (ulong)unitlessValue;
        if (!DoubleExtensionMethods.IsEqualWithinTolerance(unitlessValue.Value, validValue.Value, 0.00000000000001))
        {
            validValue = null;
            return false;
        }

        // An entry equal to the current value returns true at once, skipping clamping and
        // ValidChange.
        if (currentDisplayValue != null && validValue == currentDisplayValue)
        {
            return true;
        }

        // Out-of-range entries are clamped rather than rejected: with MaxValue 100, an entry of
        // 150 becomes 100.
        if (validValue < minValue)
        {
            validValue = minValue;
        }
        else if (validValue > maxValue)
        {
            validValue = maxValue;
        }

        this.InvalidValueText = this.ValidChange?.Invoke(validValue.Value);

        return this.InvalidValueText == null;
    }
}
