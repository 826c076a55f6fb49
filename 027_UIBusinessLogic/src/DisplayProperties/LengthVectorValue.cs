/*
 * Lets the user edit a three-component length vector through three text fields and combines
 * several angle properties into one editable angle. X uses the inherited focus and invalid state,
 * while Y and Z keep their own copies of that state in this class. A field's setter parses the
 * typed expression in display units and builds a full vector from it. The vector is then converted
 * to building units, checked through ValidChange and applied with UpdateValue. OnRefresh reads the
 * data source in building units and converts it back to display units. MultiAngleValue pushes one
 * edited angle into each wrapped property and bundles the resulting commands into a single panel
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
	public class LengthVectorValue : VectorValue<NVector3, DisplayLengthVector>
	{
		/// <summary>
		/// These flags mark a component whose selected objects disagree, so the field shows a
		/// multiple-values text instead of a number.
		/// </summary>
		private bool _representsDifferentValuesY;
		private bool _representsDifferentValuesZ;
		private bool _representsDifferentValuesX;

		/// <summary>
		/// These hold the text the user typed when it was rejected, so the field keeps showing that
		/// text until focus changes.
		/// </summary>
		protected string _proposedValue1 = null;
		protected string _proposedValue2 = null;
		protected string _proposedValue3 = null;
		private bool _hasFocus1;
		private bool _hasFocus2;
		private bool _hasFocus3;
		private bool _isInvalidValue2;
		private bool _isInvalidValue3;

		public LengthVectorValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = false)
			: base(facade, label, tooltip, readOnly)
		{
		}

		#region public members

		/// <summary>
		/// Mixed if any one of the three components is mixed.
		/// </summary>
		public override bool RepresentsDifferentValues => RepresentsDifferentValuesX || RepresentsDifferentValuesY || RepresentsDifferentValuesZ;

		public bool RepresentsDifferentValuesX
		{
			get => _representsDifferentValuesX;
			set
			{
				_representsDifferentValuesX = value;
				RaisePropertyChanged(nameof(RepresentsDifferentValuesX));
				RaisePropertyChanged(nameof(BindableText));
				RaisePropertyChanged(nameof(RepresentsDifferentValues));
			}
		}

		public bool RepresentsDifferentValuesY
		{
			get => _representsDifferentValuesY;
			set
			{
				_representsDifferentValuesY = value;
				RaisePropertyChanged(nameof(RepresentsDifferentValuesY));
				RaisePropertyChanged(nameof(BindableText2));
			}
		}

		public bool RepresentsDifferentValuesZ
		{
			get => _representsDifferentValuesZ;
			set
			{
				_representsDifferentValuesZ = value;
				RaisePropertyChanged(nameof(RepresentsDifferentValuesZ));
				RaisePropertyChanged(nameof(BindableText3));
			}
		}

		/// <summary>
		/// The xValue has focus
		/// </summary>
		public override bool HasFocus
		{
			get => _hasFocus1;
			set
			{
				// The early return keeps rejected text when focus is set to the value it already
				// has. A real focus change discards the rejected text and clears the invalid
				// state, so the field falls back to the stored value.
				if (_hasFocus1 == value)
					return;

				_hasFocus1 = value;
				_proposedValue1 = null;
				DisplayValueIsInvalid = false;
				// InvalidValueText is shared by all three fields, so a focus change in any field
				// clears the message.
				InvalidValueText = null;
				RaisePropertyChanged(nameof(HasFocus));
				RaisePropertyChanged(nameof(BindableText));
			}
		}

		/// <summary>
		/// The yValue has focus
		/// </summary>
		public bool HasFocus2
		{
			get => _hasFocus2;
			set
			{
				if (_hasFocus2 == value)
					return;

				_hasFocus2 = value;
				_proposedValue2 = null;
				DisplayValueIsInvalid2 = false;
				InvalidValueText = null;
				RaisePropertyChanged(nameof(HasFocus2));
				RaisePropertyChanged(nameof(BindableText2));
			}
		}

		/// <summary>
		/// The zValue has focus
		/// </summary>
		public bool HasFocus3
		{
			get => _hasFocus3;
			set
			{
				if (_hasFocus3 == value)
					return;

				_hasFocus3 = value;
				_proposedValue3 = null;
				DisplayValueIsInvalid3 = false;
				InvalidValueText = null;
				RaisePropertyChanged(nameof(HasFocus3));
				RaisePropertyChanged(nameof(BindableText3));
			}
		}

		public bool DisplayValueIsInvalid2
		{
			get => _isInvalidValue2;
			set
			{
				if (value != _isInvalidValue2)
				{
					_isInvalidValue2 = value;
					RaisePropertyChanged(nameof(DisplayValueIsInvalid2));
				}
			}
		}

		public bool DisplayValueIsInvalid3
		{
			get => _isInvalidValue3;
			set
			{
				if (value != _isInvalidValue3)
				{
					_isInvalidValue3 = value;
					RaisePropertyChanged(nameof(DisplayValueIsInvalid3));
				}
			}
		}

		/// <summary>
		/// The value in the building profile. This should be used when returning changes to the user.
		/// </summary>
		public override NVector3 BuildingValue
		{
			get
			{
				// DisplayValue is held in display units, and an invalid vector is returned as
				// Invalid rather than converted.
				NVector3 result = DisplayValue.Value;
				if (!result.IsValid()) return NVector3.Invalid;
				return result.Convert(DisplayFormatter.UnitsProfile.LengthUnits, Converter.BuildingUnits.LengthUnits);
			}
		}

		/// <summary>
		/// The text to be displayed in the xValue textbox.
		/// </summary>
		public override string BindableText
		{
			get
			{
				// The checks run in this order: mixed marker, rejected text, null text, then the
				// raw number while focused or the formatted text otherwise. A NaN component
				// becomes null before it reaches RawValueString.
				if (RepresentsDifferentValuesX)
				{
					return HasFocus ? MultipleValuesText : MultipleWatermark;
				}
				if (DisplayValueIsInvalid)
				{
					return _proposedValue1;
				}
				if (DisplayValue == null)
				{
					return DisplayTypeBase.NullText;
				}
				if (HasFocus)
				{
					var value = DisplayValue.Value;
					double? d = !double.IsNaN(value.x) ? value.x : new double?();
					return RawValueString(d);
				}
				return DisplayValue.DisplayValueX;
			}
			set
			{
				// The text may be an arithmetic expression in display length units. When parsing
				// fails, str carries the message and the typed text is kept for display.
				var valNullable = ArithmeticParser.ParseExpression(value, out var str, UnitType.Length, DisplayFormatter.UnitsProfile, false);
				if (!valNullable.HasValue)
				{
					_proposedValue1 = value;
					DisplayValueIsInvalid = true;
					InvalidValueText = str;
					return;
				}

				// A null result means the entry would change nothing, so no update is issued.
				var displayLengthVector = CheckForValidEntry(valNullable.Value, NVector3.Component.X);
				if (displayLengthVector == null)
					return;

				var bldgValue = displayLengthVector.Value.Convert(DisplayFormatter.UnitsProfile.LengthUnits, Converter.BuildingUnits.LengthUnits);
				// ValidChange receives the whole vector in building units, and any non-null string
				// rejects the entry.
				InvalidValueText = ValidChange?.Invoke(bldgValue);
				if (InvalidValueText != null)
				{
					_proposedValue1 = value;
					DisplayValueIsInvalid = true;
					return;
				}
				DisplayValueIsInvalid = false;
				UpdateValue(displayLengthVector, bldgValue);
			}
		}

		public override DisplayLengthVector DisplayValue
		{
			get => _displayValue;
			protected set
			{
				_displayValue = value;
				RaisePropertyChanged(nameof(BindableText));
				RaisePropertyChanged(nameof(BindableText2));
				RaisePropertyChanged(nameof(BindableText3));
			}
		}

		/// <summary>
		/// Works like BindableText but for the Y component, using the Y focus, invalid flag and
		/// proposed text.
		/// </summary>
		public override string BindableText2
		{
			get
			{
				if (RepresentsDifferentValuesY)
				{
					return HasFocus2 ? MultipleValuesText : MultipleWatermark;
				}

				if (DisplayValueIsInvalid2)
				{
					return _proposedValue2;
				}
				// The Y and Z getters check DisplayValue for null as done for X.
				if (DisplayValue == null)
				{
					return DisplayTypeBase.NullText;
				}
				if (HasFocus2)
				{
					var value = DisplayValue.Value;
					double? d = !double.IsNaN(value.y) ? value.y : new double?();
					return RawValueString(d);
				}
				return DisplayValue.DisplayValueY;
			}
			set
			{
				var valNullable = ArithmeticParser.ParseExpression(value, out var str, UnitType.Length, DisplayFormatter.UnitsProfile, false);
				if (!valNullable.HasValue)
				{
					_proposedValue2 = value;
					DisplayValueIsInvalid2 = true;
					InvalidValueText = str;
					return;
				}

				var displayLengthVector = CheckForValidEntry(valNullable.Value, NVector3.Component.Y);
				if (displayLengthVector == null)
					return;

				var bldgValue = displayLengthVector.Value.Convert(DisplayFormatter.UnitsProfile.LengthUnits, Converter.BuildingUnits.LengthUnits);
				InvalidValueText = ValidChange?.Invoke(bldgValue);
				if (InvalidValueText != null)
				{
					_proposedValue2 = value;
					DisplayValueIsInvalid2 = true;
					return;
				}

				DisplayValueIsInvalid2 = false;
				UpdateValue(displayLengthVector, bldgValue);
			}
		}

		/// <summary>
		/// Works like BindableText but for the Z component.
		/// </summary>
		public override string BindableText3
		{
			get
			{
				if (RepresentsDifferentValuesZ)
				{
					return HasFocus3 ? MultipleValuesText : MultipleWatermark;
				}

				if (DisplayValueIsInvalid3)
				{
					return _proposedValue3;
				}
				if (DisplayValue == null)
				{
					return DisplayTypeBase.NullText;
				}
				if (HasFocus3)
				{
					var value = DisplayValue.Value;
					double? d = !double.IsNaN(value.z) ? value.z : new double?();
					return RawValueString(d);
				}
				return DisplayValue.DisplayValueZ;
			}
			set
			{
				var valNullable = ArithmeticParser.ParseExpression(value, out var str, UnitType.Length, DisplayFormatter.UnitsProfile, false);
				if (!valNullable.HasValue)
				{
					_proposedValue3 = value;
					DisplayValueIsInvalid3 = true;
					InvalidValueText = str;
					return;
				}

				var displayLengthVector = CheckForValidEntry(valNullable.Value, NVector3.Component.Z);
				if (displayLengthVector == null)
					return;

				var bldgValue = displayLengthVector.Value.Convert(DisplayFormatter.UnitsProfile.LengthUnits, Converter.BuildingUnits.LengthUnits);
				InvalidValueText = ValidChange?.Invoke(bldgValue);
				if (InvalidValueText != null)
				{
					_proposedValue3 = value;
					DisplayValueIsInvalid3 = true;
					return;
				}
				DisplayValueIsInvalid3 = false;
				UpdateValue(displayLengthVector, bldgValue);
			}
		}
		#endregion

		#region protected members

		/// <summary>
		/// Builds a vector that replaces one component with the parsed value and keeps the other
		/// two from DisplayValue, so DisplayValue must not be null. It returns null only when that
		/// component is not mixed, no field is flagged invalid and the parsed value equals the
		/// current one. For example, with x = 2.5, typing 2.5 into the X field returns null. When X
		/// is mixed, currentValue is NaN, which never compares equal, so a vector is returned.
		/// </summary>
		protected DisplayLengthVector CheckForValidEntry(double parsedValue, NVector3.Component component)
		{
			double currentValue;
			bool representsDifferentValues;
			DisplayLengthVector lengthVector;

			switch (component)
			{
				case NVector3.Component.X:
					representsDifferentValues = RepresentsDifferentValuesX;
					lengthVector = new DisplayLengthVector(new NVector3(parsedValue, DisplayValue.Value.y, DisplayValue.Value.z), DisplayFormatter);
					currentValue = RepresentsDifferentValuesX ? double.NaN : DisplayValue.Value.x;
					break;
				case NVector3.Component.Y:
					representsDifferentValues = RepresentsDifferentValuesY;
					lengthVector = new DisplayLengthVector(new NVector3(DisplayValue.Value.x, parsedValue, DisplayValue.Value.z), DisplayFormatter);
					currentValue = RepresentsDifferentValuesY ? double.NaN : DisplayValue.Value.y;
					break;
				case NVector3.Component.Z:
					representsDifferentValues = RepresentsDifferentValuesZ;
					lengthVector = new DisplayLengthVector(new NVector3(DisplayValue.Value.x, DisplayValue.Value.y, parsedValue), DisplayFormatter);
					currentValue = RepresentsDifferentValuesZ ? double.NaN : DisplayValue.Value.z;
					break;
				default:
					// Only X, Y and Z are handled, and any other component throws.
					throw new ArgumentException();
			}

			return !representsDifferentValues && !DisplayValueIsInvalid && !DisplayValueIsInvalid2 && !DisplayValueIsInvalid3 && parsedValue == currentValue
				? null
				: lengthVector;
		}

		/// <summary>
		/// Reading the data source after base.OnRefresh picks up the current building value.
		/// Assigning DisplayValue then raises change notifications for all three texts.
		/// </summary>
		protected override void OnRefresh()
		{
			base.OnRefresh();
			var inputValue = DataSource();
			var displayValue = inputValue.IsValid() ? inputValue.Convert(Converter.BuildingUnits.LengthUnits, DisplayFormatter.UnitsProfile.LengthUnits) : NVector3.Invalid;
			DisplayValue = new DisplayLengthVector(displayValue, DisplayFormatter);
		}

		/// <summary>
		/// Returns null for mixed or invalid vectors, and otherwise the three components in display
		/// units.
		/// </summary>
		protected override double[] GetCurrentRawValues()
		{
			if (RepresentsDifferentValues) return null;
			var val = DisplayValue.Value;
			return val.IsValid() ? [val.x, val.y, val.z] : null;
		}

		protected override void HandlePaste(double[] vals)
		{
			var disp = GetDisplayAndBuilding(vals, out var bldg);

			UpdateValue(disp, bldg);
		}

		/// <summary>
		/// vals needs at least three elements. The display vector uses Converter.DisplayFormatter,
		/// and Converter.ToBuilding supplies the building-unit vector.
		/// </summary>
		protected DisplayLengthVector GetDisplayAndBuilding(double[] vals, out NVector3 bldg)
		{
			var disp = new DisplayLengthVector(new NVector3(vals[0], vals[1], vals[2]), Converter.DisplayFormatter);
			bldg = Converter.ToBuilding(disp);
			return disp;
		}
		#endregion
	}

	/// <summary>
	/// Wraps several AngleValue instances so one field reads and edits all of them.
	/// </summary>
	public class MultiAngleValue : AngleValue, IMultiValue
	{
		private IList<AngleValue> _displayProps;
		public Func<IMultiPanel> Panel { get; }

		public MultiAngleValue(IFacade facade, IEnumerable<AngleValue> valuesIn,
			IEnumerable<object> data, Func<IMultiPanel> panel)
			: base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
		{
			Panel = panel;
			// Reuses the input when it is already a list so the sequence is not enumerated again.
			_displayProps = valuesIn as IList<AngleValue> ?? valuesIn.ToList();
			// If all of the commands are not null, we'll try to link them together with a multi-command.
			var commands = _displayProps.Select(v => v.CommandWhenChanged).ToList();
			// A combined command is created only when every wrapped property has a command.
			if (commands.All(c => c != null))
			{
				CommandWhenChanged = CreateMultiCommand(facade, panel, commands);
			}

			// Modify the OnUserChanged to create a single multi-command
			OnUserChanged = () =>
			{
				RepresentsDifferentValues = false;
				var commands = new List<ICommandBase>();
				foreach (var displayVal in _displayProps)
				{
					displayVal.DisplayValue.Value = DisplayValue.Value;
					var displayUserChanged = displayVal.OnUserChanged();
					if (displayUserChanged != null)
						commands.Add(displayUserChanged);
				}

				if (!commands.Any()) return null;
				
				Panel().SuppressMultiEditRefreshes();
				
				return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel(), null);
			};

			var first = _displayProps.FirstOrDefault();
			// With no wrapped properties, validation, checks, data source and tooltip keep their
			// base values.
			if (first == null) return;

			// Validation is delegated to the first wrapped property only.
			ValidChange = (newValue) => first.ValidChange?.Invoke(newValue);

			EnabledCheck = MultiHelperMethods.IsEnabled(_displayProps);
			VisibilityCheck = MultiHelperMethods.IsVisible(_displayProps);

			Func<double?> ds = () =>
			{
				var firstValue = first.DataSource?.Invoke();
				// Each read of the data source recomputes the mixed flag by comparing every
				// property's value with the first one within tolerance.
				RepresentsDifferentValues = _displayProps.Any(p => p?.DataSource?.Invoke().IsEqualWithinTolerance(firstValue) == false);
				return _displayProps.Select(v =>
				{
					var val = v.DataSource?.Invoke();
					return val is null ? default(double?) : val.Value;
				}).Define(v2 => v2, true);
			};

			DataSource = ds;
			// The combined field is read-only if any wrapped property is read-only.
			IsReadOnly = _displayProps.Any(d => d._isReadOnly);

			var firstValueDisplay = _displayProps.First();
			// The tooltip and label are taken from the first wrapped property.
			Tooltip = firstValueDisplay.Tooltip;
			Label = firstValueDisplay.Label;
		}
	}
}
