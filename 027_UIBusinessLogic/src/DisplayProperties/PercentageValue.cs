/*
 * Edits and shows a percentage, with values clamped to the range MinValue to MaxValue, which by
 * default is 0 to 100. Typed text is parsed as a unitless expression, clamped, validated and then
 * passed to UpdateValue. OnRefresh reloads the display value from DataSource, and the DisplayValue
 * setter notifies bindings of both the text and the building value derived from it.
 */
#nullable enable
using GARSALIA.Data.Metrology;

using System;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
	public class PercentageValue : DoubleBuildingValue<DisplayPercentage>
	{
		public override double MaxValue { get; set; } = 100;
		public PercentageValue(Func<IFacade?> facade, Func<string?>? label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None, bool readOnly = true, bool showProgressBar = true) : base(facade, label, tooltip, readOnly)
		{
			ShowProgressBar = showProgressBar;
		}
		public override double BuildingValue => Converter.ToBuilding(DisplayValue);

		public override DisplayPercentage? DisplayValue
		{
			get => _displayValue;
			protected set
			{
				// BindableText and BuildingValue are both computed from this field, so both
				// notifications are raised.
				_displayValue = value;
				RaisePropertyChanged(nameof(BindableText));
				RaisePropertyChanged(nameof(BuildingValue));
			}
		}
		public override string? BindableText
		{
			get
			{
				// Differing items show a placeholder: the editable multiple-values text while
				// focused and the watermark otherwise.
				if(RepresentsDifferentValues)
				{
					return HasFocus ? MultipleValuesText : MultipleWatermark;
				}
				// While focused, the raw number is shown for editing; otherwise the formatted
				// display text is shown.
				return HasFocus ? RawValueString(DisplayValue?.Value) : DisplayValue?.DisplayValue;
			}
			set
			{
				DisplayValueIsInvalid = false;
				double? result = ArithmeticParser.ParseExpression(value, out string? errorString, UnitType.Unitless, DisplayFormatter.UnitsProfile, false);
				if(result == null)
				{
					DisplayValueIsInvalid = true;
					InvalidValueText = errorString;
					return;
				}
				// When all items agree, typing the value already shown does nothing. When they
				// differ, the same number is still applied so that every item receives it.
				if(!RepresentsDifferentValues && DisplayValue?.Value == result)
				{
					return;
				}
				DisplayPercentage newValue = new DisplayPercentage((double)result, DisplayFormatter);
				double bldg = Converter.ToBuilding(newValue);
				// Out-of-range entries are clamped, e.g. 150 becomes 100, and validation and
				// UpdateValue receive the clamped bldg value.
				if(bldg < MinValue)
				{
					newValue = new DisplayPercentage(MinValue, DisplayFormatter);
				}
				else if(bldg > MaxValue)
				{
					newValue = new DisplayPercentage(MaxValue, DisplayFormatter);
				}
				bldg = Converter.ToBuilding(newValue);
				// A validation message keeps the previous value and marks the entry invalid.
				InvalidValueText = ValidChange?.Invoke(bldg);
				if(InvalidValueText != null)
				{
					DisplayValueIsInvalid = true;
					return;
				}
				DisplayValue = newValue;
				UpdateValue(newValue, bldg);
			}
		}

		public override double MinValue { get; set; }
		public bool ShowProgressBar { get; protected set; }

		protected override void OnRefresh()
		{
			base.OnRefresh();
			double? val = DataSource();
			// A refresh always replaces the display value with the one read from DataSource,
			// discarding any uncommitted text.
			DisplayValue = Converter.ToDisplayPercentage(val);
		}

		public override void OnCultureChanged()
		{
			base.OnCultureChanged();
			// The text is raised again so that it is reformatted for the new culture.
			RaisePropertyChanged(nameof(BindableText));
		}
	}
}
