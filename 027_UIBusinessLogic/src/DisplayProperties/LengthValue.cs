/*
 * Edits one length as text. It keeps the value as a display-unit DisplayLength and converts it to
 * building units through Converter for limits, the ValidChange hook and storage. While focused the
 * field shows the raw number, otherwise the formatted text. The setter parses with length units,
 * ignores an unchanged entry, checks MinValue and MaxValue in building units, consults ValidChange
 * and commits through UpdateValue; limit messages are converted back to display units.
 * PrecisionDisplayValue formats the raw display value with a precision chosen per unit.
 */
using System;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
	[DebuggerDisplay("{BindableText}")]
	public class LengthValue : DoubleBuildingValue<DisplayLength>
	{
		private bool _hasFocus;
		protected string _proposedValue;

		public LengthValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip toolTip = DisplayPropertyTooltip.None, bool readOnly = false, bool canBeNegative = true)
			: base(facade, label, toolTip, readOnly)
		{
			// MinValue 0 makes the setter reject any entry that converts to a negative building
			// value.
			if (!canBeNegative)
				MinValue = 0;
		}

		public override bool HasFocus
		{
			get => _hasFocus;
			set
			{
				if (_hasFocus == value) return;

				_hasFocus = value;
				_proposedValue = null;
				DisplayValueIsInvalid = false;
				InvalidValueText = null;
				RaisePropertyChanged(nameof(HasFocus));
				RaisePropertyChanged(nameof(BindableText));
			}
		}

		/// <summary>
		/// Returns the raw 'display' value. eg if displaying in Inches, will return the inches value not the mm
		/// </summary>
		public override double? RawDisplayValue => DisplayValue?.Value;

		public string PrecisionDisplayValue
		{
			get
			{
				int precision;
				// Units not listed, including millimetres, use a precision of 4; a null value is
				// formatted as zero.
				switch (DisplayFormatter.LengthUnits)
				{
					case UnitOfLength.UnitType.Microns:
						precision = 7;
						break;
					case UnitOfLength.UnitType.Mils:
						precision = 5;
						break;
					case UnitOfLength.UnitType.Inches:
						precision = 4;
						break;
					case UnitOfLength.UnitType.Feet:
						precision = 3;
						break;
					case UnitOfLength.UnitType.Microinch:
						precision = 1;
						break;
					case UnitOfLength.UnitType.Millimeters:
					default:
						precision = 4;
						break;
				}

				return DisplayTypeBase.GetFormattedString(GetRawDisplayValueOrZeroIfNull(), precision, MidpointRounding.AwayFromZero);
			}
		}

		/// <summary>
		/// With no display value, the building value is 0.
		/// </summary>
		public override double BuildingValue => DisplayValue == null ? 0 : GetDataSourceValue(DisplayValue);

		public override DisplayLength DisplayValue
		{
			get => _displayValue;
			protected set
			{
				_displayValue = value;
				RaisePropertyChanged(nameof(BindableText));
				RaisePropertyChanged(nameof(RawDisplayValue));
				RaisePropertyChanged(nameof(PrecisionDisplayValue));
			}
		}

		public override string BindableText
		{
			get
			{
				if (RepresentsDifferentValues) return HasFocus ? MultipleValuesText : DisplayProperty.MultipleWatermark;
				if (DisplayValueIsInvalid) return _proposedValue;

				// Focused text is the raw display-unit number without unit formatting, so it can
				// be edited as a plain number.
				return HasFocus ? DoubleBasedValue<double, double?, DisplayLength>.RawValueString(DisplayValue?.Value)
					: DisplayValue?.DisplayValue;
			}
			set
			{
				double? parsedValue = ArithmeticParser.ParseExpression(value, out string invalidText, UnitType.Length, DisplayFormatter.UnitsProfile, false);
				if (parsedValue == null)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = invalidText;
					return;
				}

				// Exact double comparison in display units; any difference, however small, counts
				// as a change.
				if (!RepresentsDifferentValues && !DisplayValueIsInvalid && parsedValue == DisplayValue?.Value)
				{ //Show the value if the user enters the same value
					return;
				}

				var proposedDisplayValue = new DisplayLength(parsedValue.Value, DisplayFormatter);
				var valueFromDisplayValue = GetDataSourceValue(proposedDisplayValue);

				// Limits are compared in building units, but the message shows the limit converted
				// to display units; for example, with MinValue 0, entering -1 is rejected with the
				// converted zero, or with the generic text if there is no converter.
				if (valueFromDisplayValue < MinValue)
				{
					var minDisplayValue = Converter?.ToDisplay(MinValue);
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = minDisplayValue == null
						? Strings.Invalid_value_
						: string.Format(PropertyStrings.Value_cannot_be_less_than__0_, minDisplayValue.DisplayValue);
					return;
				}

				if (valueFromDisplayValue > MaxValue)
				{
					var maxDisplayValue = Converter?.ToDisplay(MaxValue);
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = maxDisplayValue == null
						? Strings.Invalid_value_
						: string.Format(Strings.Value_cannot_be_greater_than__0_, maxDisplayValue.DisplayValue);
					return;
				}

				InvalidValueText = ValidChange?.Invoke(valueFromDisplayValue);
				if (InvalidValueText != null)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					return;
				}

				DisplayValueIsInvalid = false;
				UpdateValue(proposedDisplayValue, valueFromDisplayValue);
			}
		}

		/// <summary>
		/// The value is in building units and the check is inclusive: equal to MaxValue returns
		/// true with the message set.
		/// </summary>
		public bool IsGreaterThanOrEqualToMax(double value, out string invalidValueMessage)
		{
			invalidValueMessage = null;

			if (value < MaxValue) return false;

			var maxDisplayValue = Converter?.ToDisplay(MaxValue);
			invalidValueMessage = maxDisplayValue == null
				? Strings.Invalid_value_
				: string.Format(Strings.Value_cannot_be_greater_than_or_equal_to__0_, maxDisplayValue.DisplayValue);
			return true;
		}

		/// <summary>
		/// Returns true when the value is at or below MinValue, setting a message that shows
		/// MinValue in display units.
		/// </summary>
		public bool IsLessThanOrEqualToMax(double value, out string invalidValueMessage)
		{
			invalidValueMessage = null;

			if (value > MinValue) return false;

			var minDisplayValue = Converter?.ToDisplay(MinValue);
			invalidValueMessage = minDisplayValue == null
				? Strings.Invalid_value_
				: string.Format(PropertyStrings.Value_cannot_be_less_than_or_equal_to__0_, minDisplayValue.DisplayValue);
			return true;
		}

		/// <summary>
		/// Formatted and precision text depend on the culture, so both are re-raised.
		/// </summary>
		public override void OnCultureChanged()
		{
			base.OnCultureChanged();
			RaisePropertyChanged(nameof(BindableText));
			RaisePropertyChanged(nameof(PrecisionDisplayValue));
		}

		protected override void OnRefresh()
		{
			base.OnRefresh();
			DisplayValue = GetDisplayValue(DataSource());
		}

		/// <summary>
		/// Returns 0 when there is no converter; subclasses can override it to change how a display
		/// length maps to the stored value.
		/// </summary>
		protected virtual double GetDataSourceValue(DisplayLength displayLength)
		{
			return Converter?.ToBuilding(displayLength) ?? 0;
		}
	}
}
