/*
 * Edits a unit direction vector through three text fields, one for each component. Each field's
 * setter parses an arithmetic expression. A failing entry is kept as that field's proposal with
 * its own invalid flag. Otherwise the culture-formatted number is stored in the field's private
 * text, and the vector is marked as having uncommitted changes. Nothing reaches the model until
 * the Apply command normalises the three texts, converts them to building form, checks ValidChange
 * and commits. Cancel restores the texts from the stored vector. Assigning DisplayValue rewrites
 * all three texts and clears the pending flag. Paste skips Apply and commits at once.
 */
namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Input;
using GARSALIA.Instruments.Interface;
using Interfaces;
using Interfaces.Data;
using Interfaces.Enums;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using Prism.Commands;
using static GARSALIA.Core.NVector3;

/// <summary>
/// The debugger shows the X field's text for each instance.
/// </summary>
[DebuggerDisplay("{" + nameof(UnitVectorValue.BindableText) + "}")]
public class UnitVectorValue : VectorValue<NVector3, DisplayUnitVector>
{
    #region Protected Properties

    /// <summary>
    /// Rejected entries for the X, Y and Z fields, echoed by the matching BindableText while its
    /// invalid flag is set.
    /// </summary>
    protected string _proposedValue1;
    protected string _proposedValue2;
    protected string _proposedValue3;

    #endregion

    #region Private Fields

    /// <summary>
    /// Focus state for each field; _hasFocus1 backs the inherited HasFocus.
    /// </summary>
    private bool _hasFocus1;
    private bool _hasFocus2;
    private bool _hasFocus3;
    /// <summary>
    /// Invalid flags for Y and Z; the X field uses the inherited DisplayValueIsInvalid.
    /// </summary>
    private bool _isInvalidValue2;
    private bool _isInvalidValue3;
    /// <summary>
    /// True from the first accepted field edit until Apply commits, Cancel runs or DisplayValue is
    /// reassigned.
    /// </summary>
    private bool _hasUncommittedChanges;

    #endregion

    #region Protected Fields

    protected Func<string> _label;

    #endregion

    #region Constructor

    public UnitVectorValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = false) : base(facade, label, tooltip, readOnly)
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Mixed-selection flags for Y and Z; the X field uses the inherited RepresentsDifferentValues.
    /// </summary>
    public bool RepresentsDifferentValues2 { get; set; }

    public virtual string WatermarkText2 => this.RepresentsDifferentValues2 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

    public bool RepresentsDifferentValues3 { get; set; }

    public virtual string WatermarkText3 => this.RepresentsDifferentValues3 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

    public override bool HasFocus
    {
        get => this._hasFocus1;
        set
        {
            if (this._hasFocus1 == value)
                return;

            this._hasFocus1 = value;
            // A focus change drops the X field's rejected entry and clears the error.
            this._proposedValue1 = null;
            this.DisplayValueIsInvalid = false;
            this.InvalidValueText = null;

            this.RaisePropertyChanged(nameof(this.HasFocus));
            this.RaisePropertyChanged(nameof(this.BindableText));
        }
    }

    public bool HasFocus2
    {
        get => this._hasFocus2;
        set
        {
            if (this._hasFocus2 == value)
                return;

            this._hasFocus2 = value;
            this._proposedValue2 = null;
            this.DisplayValueIsInvalid2 = false;
            // InvalidValueText is shared by all three fields, so a focus change on one field
            // clears the message for all of them.
            this.InvalidValueText = null;

            this.RaisePropertyChanged(nameof(this.HasFocus2));
            this.RaisePropertyChanged(nameof(this.BindableText2));
        }
    }

    public bool HasFocus3
    {
        get => this._hasFocus3;
        set
        {
            if (this._hasFocus3 == value)
                return;

            this._hasFocus3 = value;
            this._proposedValue3 = null;
            this.DisplayValueIsInvalid3 = false;
            this.InvalidValueText = null;

            this.RaisePropertyChanged(nameof(this.HasFocus3));
            this.RaisePropertyChanged(nameof(this.BindableText3));
        }
    }

    public bool DisplayValueIsInvalid2
    {
        get => this._isInvalidValue2;
        set
        {
            if (value == this._isInvalidValue2)
                return;
            this._isInvalidValue2 = value;
            this.RaisePropertyChanged(nameof(this.DisplayValueIsInvalid2));
        }
    }

    public bool DisplayValueIsInvalid3
    {
        get => this._isInvalidValue3;
        set
        {
            if (value == this._isInvalidValue3)
                return;
            this._isInvalidValue3 = value;
            this.RaisePropertyChanged(nameof(this.DisplayValueIsInvalid3));
        }
    }

    /// <summary>
    /// An invalid display vector maps to NVector3.Invalid instead of being converted.
    /// </summary>
    public override NVector3 BuildingValue => this.DisplayValue.Value.IsValid() ? this.Converter.ToBuilding(this.DisplayValue) : NVector3.Invalid;

    public override DisplayUnitVector DisplayValue { get => this._displayValue;
        protected set
        {
            this._displayValue = value;

            // A valid vector fills each field with its component in the current culture. An
            // invalid vector puts DisplayValueX into all three fields.
            if (this._displayValue.Value.IsValid())
            {
                this._bindableText = this._displayValue.Value.x.ToString(CultureInfo.CurrentCulture);
                this._bindableText2 = this._displayValue.Value.y.ToString(CultureInfo.CurrentCulture);
                this._bindableText3 = this._displayValue.Value.z.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                this._bindableText = this._displayValue.DisplayValueX;
                this._bindableText2 = this._displayValue.DisplayValueX;
                this._bindableText3 = this._displayValue.DisplayValueX;
            }

            this.RaisePropertyChanged(nameof(this.BindableText));
            this.RaisePropertyChanged(nameof(this.BindableText2));
            this.RaisePropertyChanged(nameof(this.BindableText3));

            // A newly assigned vector replaces any typed but unapplied text, so the pending flag
            // is cleared.
            this.HasUncommittedChanges = false;
        }
    }
    
    public bool HasUncommittedChanges
    {
        get => this._hasUncommittedChanges;
        set
        {
            if (this._hasUncommittedChanges != value)
            {
                this._hasUncommittedChanges = value;
                this.RaisePropertyChanged(nameof(this.HasUncommittedChanges));
            }
        }
    }

    public override string BindableText
    {
        get
        {
            if (this.RepresentsDifferentValues)
            {
                return this.HasFocus ? DataValue<NVector3>.MultipleValuesText : DisplayProperty.MultipleWatermark;
            }

            // For an invalid vector the stored text is shown as it is.
            if (!this._displayValue.Value.IsValid())
            {
                return this._bindableText;
            }


            if (this.DisplayValueIsInvalid)
            {
                return this._proposedValue1;
            }

            // The private text may hold an unapplied edit, so it takes precedence; the stored x is
            // used only when that text does not parse. The value is shown raw while focused and
            // formatted otherwise.
            double val = double.TryParse(this._bindableText, out double d) ? d : this._displayValue.Value.x;
            DisplayUnitless displayValue = new DisplayUnitless(val, this.DisplayFormatter);
            
            return this.HasFocus
                ? RawValueString(displayValue.Value)
                : displayValue.DisplayValue;
        }
        set
        {
            // Parsing uses the units profile of the facade's building converter.
            double? dParsedValue = ArithmeticParser.ParseExpression(value, out var message,
                UnitType.Unitless, this.Facade().Building.Converter.DisplayFormatter.UnitsProfile);
            if (dParsedValue == null)
            {
                this._proposedValue1 = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = message;
                return;
            }

            // A null result means the entry matches the stored component with nothing pending, so
            // the field is left unchanged.
            string result = this.CheckForValidEntry((double)dParsedValue, Component.X);
            
            if (result == null) return;

            this.DisplayValueIsInvalid = false;
            this.InvalidValueText = null;

            // Only the text changes here; the model is updated when Apply runs.
            this._bindableText = result;
            this.RaisePropertyChanged(nameof(this.BindableText));

            this.HasUncommittedChanges = true;
        }
    }

    public override string BindableText2
    {
        get
        {
            if (this.RepresentsDifferentValues2)
            {
                return this.HasFocus2 ? DataValue<NVector3>.MultipleValuesText : DisplayProperty.MultipleWatermark;
            }

            if (!this._displayValue.Value.IsValid())
            {
                return this._bindableText2;
            }
            
            if (this.DisplayValueIsInvalid2)
            {
                return this._proposedValue2;
            }

            // Same precedence as the X field: an unapplied Y text wins over the stored y.
            double val = double.TryParse(this._bindableText2, out double d) ? d : this._displayValue.Value.y;
            DisplayUnitless displayValue = new DisplayUnitless(val, this.DisplayFormatter);

            return this.HasFocus2
                ? RawValueString(displayValue.Value)
                : displayValue.DisplayValue;
        }
        set
        {
            double? dParsedValue = ArithmeticParser.ParseExpression(value, out var message,
                UnitType.Unitless, this.Facade().Building.Converter.DisplayFormatter.UnitsProfile);
            if (dParsedValue == null)
            {
                this._proposedValue2 = value;
                this.DisplayValueIsInvalid2 = true;
                this.InvalidValueText = message;
                return;
            }
            
            
            // Same rule as the X field, checked against the stored y and the Y mixed-selection
            // flag.
            string result = this.CheckForValidEntry((double)dParsedValue, Component.Y);
            if (result == null) return;
            
            this.DisplayValueIsInvalid2 = false;
            this.InvalidValueText = null;

            this._bindableText2 = result;
            this.RaisePropertyChanged(nameof(this.BindableText2));

            this.HasUncommittedChanges = true;
        }
    }

    public override string BindableText3
    {
        get
        {
            if (this.RepresentsDifferentValues3)
            {
                return this.HasFocus3 ? DataValue<NVector3>.MultipleValuesText : DisplayProperty.MultipleWatermark;
            }

            if (!this._displayValue.Value.IsValid())
            {
                return this._bindableText3;
            }

            if (this.DisplayValueIsInvalid3)
            {
                return this._proposedValue3;
            }

            // Same precedence as the X field: an unapplied Z text wins over the stored z.
            double val = double.TryParse(this._bindableText3, out double d) ? d : this._displayValue.Value.z;
            DisplayUnitless displayValue = new DisplayUnitless(val, this.DisplayFormatter);
        
            return this.HasFocus3
                ? RawValueString(displayValue.Value)
                : displayValue.DisplayValue;
        }
        set
        {
            double? dParsedValue = ArithmeticParser.ParseExpression(value, out var message,
                UnitType.Unitless, this.Facade().Building.Converter.DisplayFormatter.UnitsProfile);
            if (dParsedValue == null)
            {
                this._proposedValue3 = value;
                this.DisplayValueIsInvalid3 = true;
                this.InvalidValueText = message;
                return;
            }
            
            
            // Same rule as the X field, checked against the stored z and the Z mixed-selection
            // flag.
            string result = this.CheckForValidEntry((double)dParsedValue, Component.Z);
            
            if (result == null) return;

            this.DisplayValueIsInvalid3 = false;
            this.InvalidValueText = null;

            this._bindableText3 = result;
            this.RaisePropertyChanged(nameof(this.BindableText3));

            this.HasUncommittedChanges = true;
        }
    }

    #endregion

    #region Protected methods

    protected override void OnRefresh()
    {
        base.OnRefresh();
        NVector3 test = this.DataSource();
        // Each refresh reassigns DisplayValue, which overwrites all three texts and discards any
        // unapplied edit.
        this.DisplayValue = this.Converter.ToDisplayUnitVector(test);
    }

    #endregion

    /// <summary>
    /// Returns the entry as culture text, or null when it equals the stored component and there is
    /// no mixed selection, pending edit or pending error.
    /// </summary>
    private string CheckForValidEntry(double parsedValue, Component component)
    {
        double currentValue;
        bool represntsDiffValues;
        
        switch (component)
        {
            case Component.X:
                represntsDiffValues = this.RepresentsDifferentValues;
                currentValue = this.DisplayValue.Value.x;
                break;
            case Component.Y:
                represntsDiffValues = this.RepresentsDifferentValues2;
                currentValue = this.DisplayValue.Value.y;
                break;
            case Component.Z:
                represntsDiffValues = this.RepresentsDifferentValues3;
                currentValue = this.DisplayValue.Value.z;
                break;
            default:
                // Only X, Y and Z are handled; any other Component throws.
                throw new ArgumentException();
        }

        // An error on any of the three fields, or a pending edit, makes even an unchanged entry
        // count as a change. For example, with stored x 0.6 and nothing pending, typing 0.60
        // parses to 0.6 and returns null.
        bool hasValidationErrors = this.DisplayValueIsInvalid || this.DisplayValueIsInvalid2 || this.DisplayValueIsInvalid3;

        if (!represntsDiffValues && !hasValidationErrors && !this.HasUncommittedChanges && parsedValue == currentValue)
        {
            return null;
        }

        // Current-culture text is what ApplyChanges and GetCurrentRawValues parse back with
        // double.TryParse.
        return parsedValue.ToString(CultureInfo.CurrentCulture);
    }

    public void SetDisplayValue(DisplayUnitVector vector)
    {
        // Goes through the DisplayValue setter, so the texts are rewritten and the pending flag is
        // cleared.
        this.DisplayValue = vector;
    }

    protected virtual void ApplyChanges()
    {
        this.DisplayValueIsInvalid = false;

        // The fields are parsed in the current culture and normalised, for example (3, 0, 4)
        // becomes (0.6, 0, 0.8). If a field fails to parse, nothing is applied.
        if (!double.TryParse(this._bindableText, out double x) || !double.TryParse(this._bindableText2, out double y) || !double.TryParse(this._bindableText3, out double z))
        {
            return;
        }

        NVector3 normalizedVector = new NVector3(x, y, z);
        normalizedVector = normalizedVector.Normalize();

        // The display vector is built with the facade's building formatter and converted back to
        // building form, so validation and storage see the same value.
        DisplayUnitVector displayValue = new DisplayUnitVector(normalizedVector, this.Facade().Building.Converter.DisplayFormatter);
        NVector3 newValue = this.Converter.ToBuilding(displayValue);

        // A ValidChange rejection leaves the texts and the pending flag as they are, so the user
        // can still edit or cancel.
        this.InvalidValueText = this.ValidChange?.Invoke(newValue);
        if (this.InvalidValueText != null)
        {
            return;
        }

        this.UpdateValue(displayValue, newValue);
    }

    private void CancelChanges()
    {
        // Unlike the DisplayValue setter, this formats the components even for an invalid vector.
        this._bindableText = this._displayValue.Value.x.ToString(CultureInfo.CurrentCulture);
        this._bindableText2 = this._displayValue.Value.y.ToString(CultureInfo.CurrentCulture);
        this._bindableText3 = this._displayValue.Value.z.ToString(CultureInfo.CurrentCulture);

        this.HasUncommittedChanges = false;

        this.RaisePropertyChanged(nameof(this.BindableText));
        this.RaisePropertyChanged(nameof(this.BindableText2));
        this.RaisePropertyChanged(nameof(this.BindableText3));
    }

    /// <summary>
    /// Each read of these properties creates a new DelegateCommand.
    /// </summary>
    public ICommand OnApply => new DelegateCommand(ApplyChanges);
    public ICommand OnCancel => new DelegateCommand(CancelChanges);

    protected override double[]? GetCurrentRawValues()
    {
        // This clipboard copy only copies the normalized vector as is displayed.
        if (double.TryParse(this._bindableText, out double x) && double.TryParse(this._bindableText2, out double y) && double.TryParse(this._bindableText3, out double z))
        {
            // A null result is returned when any field's text does not parse, such as while an
            // invalid vector shows its display text.
            return [x, y, z];
        }

        return null;
    }

    protected override void HandlePaste(double[] vals)
    {
        // The first three pasted values are normalised and committed at once, without Apply or
        // ValidChange. For example, (0, 2, 0) becomes (0, 1, 0).
        NVector3 normalizedVector = new NVector3(vals[0], vals[1], vals[2]).Normalize();
        DisplayUnitVector displayValue = new DisplayUnitVector(normalizedVector, this.Converter.DisplayFormatter);
        NVector3 newValue = this.Converter.ToBuilding(displayValue);

        this.UpdateValue(displayValue, newValue);
    }
}
