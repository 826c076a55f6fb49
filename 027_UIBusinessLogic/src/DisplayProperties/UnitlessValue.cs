/*
 * Edits a unitless double through one text field. The setter parses an arithmetic expression and
 * converts it from display to building form. It checks the building value against MinValue,
 * MaxValue and ValidChange. It then either keeps the entry as a rejected proposal with an error
 * message or commits it through UpdateValue. The getter shows, in order, a mixed-selection text,
 * the rejected entry, the raw value while focused, or a formatted value. OnRefresh reloads from
 * DataSource, and a culture change re-raises the text so it is formatted again.
 */
namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Drawing.Drawing2D;
using GARSALIA.Instruments.Interface;
using Interfaces;
using Interfaces.Data;
using Interfaces.Enums;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using Helpers;
using Localization;
using Strings = UI.Localization.Strings;
using Prism.Commands;

public class UnitlessValue : DoubleBuildingValue<DisplayUnitless>
{
    /// <summary>
    /// A value of -1, the default, means the formatter decides the digits. A value of 0 or more is
    /// passed as the precision to GetFormattedString.
    /// </summary>
    private readonly int _precisionOverride;
    private bool _hasFocus;
    private string _proposedValue;

    public double StepSize { get; set; } = 1;

    #region Constructor

    public UnitlessValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip = DisplayPropertyTooltip.None,
        bool readOnly = false, int lengthPrecision = -1)
        : base(facade, label, toolTip, readOnly)
    {
        this._precisionOverride = lengthPrecision;
    }

    #endregion

    #region Public Properties

    public override bool HasFocus
    {
        get => this._hasFocus;
        set
        {
            if (this._hasFocus == value)
                return;

            this._hasFocus = value;
            // A focus change drops the rejected entry and clears the error, so the stored value
            // shows again.
            this._proposedValue = null;
            this.DisplayValueIsInvalid = false;
            this.InvalidValueText = null;

            this.RaisePropertyChanged(nameof(this.HasFocus));
            this.RaisePropertyChanged(nameof(this.BindableText));
        }
    }

    /// <summary>
    /// The building value is always derived from the display value through the converter.
    /// </summary>
    public override double BuildingValue => this.Converter.ToBuilding(this.DisplayValue);

    /// <inheritdoc />
    public override DisplayUnitless DisplayValue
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
                // Mixed selections show one text while editing and a watermark otherwise.
                return this.HasFocus ? DataValue<double?>.MultipleValuesText : DisplayProperty.MultipleWatermark;
            }

            if (this.DisplayValueIsInvalid)
            {
                return this._proposedValue;
            }

            if (this.HasFocus)
            {
                return RawValueString(this.DisplayValue?.Value);
            }

            // Without focus, a precision override formats the value itself and shows NullText when
            // there is no value.
            if (this._precisionOverride >= 0)
            {
                if (this.DisplayValue?.Value != null)
                {
                    return DisplayTypeBase.GetFormattedString((double)this.DisplayValue.Value,
                        this._precisionOverride, this.DisplayFormatter.RoundingMode);
                }

                return DisplayTypeBase.NullText;
            }

            return this.DisplayValue?.DisplayValue;
        }
        set
        {
            // A previous rejection is cleared first; each failing branch below sets it again.
            this.DisplayValueIsInvalid = false;

            double? dParsedValue = ArithmeticParser.ParseExpression(value, out var message,
                UnitType.Unitless, this.DisplayFormatter.UnitsProfile);
            if (dParsedValue == null)
            {
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = message;
                return;
            }

            // An entry equal to the current value is ignored unless the field represents
            // different values.
            if (!this.RepresentsDifferentValues && this.DisplayValue?.Value == dParsedValue)
            {
                return;
            }

            DisplayUnitless displayValue = new DisplayUnitless((double)dParsedValue, this.DisplayFormatter);
            // The range checks compare building values, not the typed display number.
            double newValue = this.Converter.ToBuilding(displayValue);

            // Check min value
            if (newValue < this.MinValue)
            {
                // The limit is converted back to display form for the message; with no converter
                // the generic text is shown. For example, with MinValue 0 an entry of -1 is
                // rejected with a message naming the display form of 0.
                DisplayUnitless? propTest = this.Converter?.ToDisplayUnitless(this.MinValue);

                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = propTest == null
                    ? Strings.Invalid_value_
                    : string.Format(PropertyStrings.Value_cannot_be_less_than__0_, propTest.DisplayValue);
                return;
            }

            // Check max value
            if (newValue > this.MaxValue)
            {
                DisplayUnitless? propTest = this.Converter?.ToDisplayUnitless(this.MaxValue);

                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = propTest == null
                    ? Strings.Invalid_value_
                    : string.Format(Strings.Value_cannot_be_greater_than__0_, propTest.DisplayValue);
                return;
            }

            // ValidChange receives the building value; a non-null message rejects the entry and
            // keeps the typed text.
            this.InvalidValueText = this.ValidChange?.Invoke(newValue);

            if (this.InvalidValueText != null)
            {
                this._proposedValue = value;
                this.DisplayValueIsInvalid = true;
                return;
            }

            this.DisplayValueIsInvalid = false;
            // Only an entry that passed every check is committed, with both its display and
            // building forms.
            this.UpdateValue(displayValue, newValue);
        }
    }

    #endregion

    /// <inheritdoc />
    protected override void OnRefresh()
    {
        base.OnRefresh();
        double? dValue = this.DataSource();
        // The display value is replaced on every refresh, which raises the BindableText
        // notification.
        this.DisplayValue = this.Converter.ToDisplayUnitless(dValue);
    }

    /// <inheritdoc />
    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        // Formatting depends on the culture, so raising BindableText makes bound views redraw the
        // text in the new culture.
        this.RaisePropertyChanged(nameof(this.BindableText));
    }
}
