/*
 * Edits a nullable integer through a single text field. The setter parses the text as a unitless
 * expression and rejects fractional results, values outside MinValue..MaxValue and ValidChange
 * rejections, keeping the typed text for redisplay. Re-entering the current value is ignored.
 * Accepted values go to UpdateValue, which stores them and runs a command from CommandWhenChanged
 * or OnUserChanged. OnRefresh reloads from DataSource only when the value differs.
 */
using System;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
	[DebuggerDisplay("{BindableText}")]
	public class IntValue : TextEntryValue<int, int?>, IIntDisplayValue
	{
		private bool _hasFocus;
		private int? _displayValue;
		private string _proposedValue;

		public IntValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None, bool isReadOnly = false) 
			: base(facade, label, tooltip, isReadOnly)
		{
			// The defaults cover the full int range, so only a subclass or ValidChange narrows
			// what is accepted.
			MaxValue = int.MaxValue;
			MinValue = int.MinValue;
		}

		public override bool HasFocus
		{
			get => _hasFocus;
			set
			{
				if (_hasFocus == value)
					return;

				_hasFocus = value;
				_proposedValue = null;
				DisplayValueIsInvalid = false;
				InvalidValueText = null;
				RaisePropertyChanged(nameof(HasFocus));
				RaisePropertyChanged(nameof(BindableText));
			}
		}

		/// <summary>
		/// A null display value is reported as int.MaxValue.
		/// </summary>
		public override int BuildingValue => DisplayValue ?? int.MaxValue;

		public int? DisplayValue
		{
			get => _displayValue;
			set
			{
				_displayValue = value;
				RaisePropertyChanged(nameof(BindableText));
				RaisePropertyChanged(nameof(DisplayValue));
			}
		}

		protected static string RawValueString(int? rawValue)
		{
			// N0 groups digits with the current culture and shows no decimals, e.g. 12345 becomes
			// "12,345" under en-US; null shows NullText.
			return rawValue?.ToString($"N0") ?? GARSALIA.Data.Metrology.DisplayTypeBase.NullText;
		}

		public override string BindableText
		{
			get
			{
				if (RepresentsDifferentValues)
				{
					return HasFocus ? MultipleValuesText : DisplayProperty.MultipleWatermark;
				}

				if (DisplayValueIsInvalid)
				{
					return _proposedValue;
				}

				return RawValueString(DisplayValue);
			}
			set
			{
				if (!ValidateEnteredTextAsInt(false, value, out int? parsedValue, DisplayValue) || parsedValue == null)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = Strings.Value_is_invalid_;
					return;
				}

				if (!RepresentsDifferentValues && !DisplayValueIsInvalid && parsedValue == DisplayValue)
				{ //Show the value if the user enters the same value
					return;
				}

				if (parsedValue < MinValue)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = string.Format(PropertyStrings.Value_cannot_be_less_than__0_, MinValue);
					return;
				}

				if (parsedValue > MaxValue)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = string.Format(Strings.Value_cannot_be_greater_than__0_, MaxValue);
					return;
				}

				InvalidValueText = ValidChange?.Invoke((int)parsedValue);
				if (InvalidValueText != null)
				{
					_proposedValue = value;
					DisplayValueIsInvalid = true;
					return;
				}

				DisplayValueIsInvalid = false;
				// Empty or null text commits null rather than the parsed number.
				UpdateValue(string.IsNullOrEmpty(value) ? null : parsedValue);
			}
		}

		/// <summary>
		/// With CommandWhenChanged set, a command is built only for a non-null value, so clearing
		/// the value runs nothing; otherwise OnUserChanged supplies the command, and its
		/// description is updated before it runs.
		/// </summary>
		public virtual void UpdateValue(int? newValue)
		{
			DisplayValue = newValue;

			ICommandBase cmd = null;
			if (CommandWhenChanged != null)
			{
				if (newValue is int)
					cmd = CommandWhenChanged((int)newValue);
			}
			else
			{
				cmd = OnUserChanged?.Invoke();
			}

			if (cmd == null)
				return;

			UpdateCommandDescriptionIfNeeded(cmd);
			cmd.Run();
		}

		protected override void OnRefresh()
		{
			base.OnRefresh();
			int? val = DataSource();
			if (val != DisplayValue)
			{
				DisplayValue = val;
			}
		}

		/// <summary>
		/// Example: "3.0" casts to 3 and passes the tolerance check; "2.5" casts to 2, fails the
		/// check and yields the fractional-value message.
		/// </summary>
		private bool ValidateEnteredTextAsInt(bool allowPartialInput, string candidateTextInDisplay, out int? validValue, int? currentDisplayValue)
		{
			validValue = null;
			DisplayValueIsInvalid = false;

			double? candidateValue = ArithmeticParser.ParseExpression(candidateTextInDisplay, out string invalidText, UnitType.Unitless, null, true);
			if (candidateValue == null)
			{
				if (allowPartialInput)
					return false;

				DisplayValueIsInvalid = true;
				InvalidValueText = invalidText;
				return false;
			}

			validValue = (int)candidateValue.Value;
			if (!candidateValue.Value.IsEqualWithinTolerance(validValue.Value))
			{
				InvalidValueText = PropertyStrings.Cannot_enter_a_fractional_value_;
				validValue = null;
				return false;
			}

			// The current value is accepted without consulting ValidChange.
			if (currentDisplayValue != null && validValue == currentDisplayValue)	//Allow entering the same value
				return true;

			InvalidValueText = ValidChange?.Invoke(validValue.Value);
			return InvalidValueText == null;
		}
	}
}
