/*
 * Presents several unit-vector display properties as one three-component editor for a
 * multi-selection panel. DataSource combines each component separately and flags the components
 * that differ. Each BindableText setter parses one typed component, renormalizes every wrapped
 * vector with it, and marks the edit as uncommitted. ApplyChanges validates the staged texts
 * against every wrapped value, and UpdateValue then runs one combined command built by
 * OnUserChanged.
 */
#nullable enable
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
	public class MultiUnitVectorValue : UnitVectorValue, IMultiValue
	{
		/// <summary>
		/// The wrapped properties; every read and write fans out over this list in its original
		/// order.
		/// </summary>
		private readonly List<UnitVectorValue> _values;
		public MultiUnitVectorValue(IFacade? facade, IEnumerable<UnitVectorValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel) :
			base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false)
		{
			Panel = panel;
			_values = valuesIn.ToList();
			_labelFunc = () => _values.FirstOrDefault()?.Label;
			IsReadOnly = _values.Any(d => d._isReadOnly);
			Func<NVector3> base_0 = () =>
									 {
										 var values = _values.Select(v => v.DataSource()).ToList();
										 // Invalid is returned only when no item holds a valid
										 // vector; a mix of valid and invalid ones is still
										 // combined.
										 if (values.All(v => !v.IsValid()))
										 {
											 return NVector3.Invalid;
										 }
										 double x      = values.Select(u => u.x).ToList().DefineDouble();
										 double y      = values.Select(u => u.y).ToList().DefineDouble();
										 double z      = values.Select(u => u.z).ToList().DefineDouble();
										 // A NaN component means the items disagree. Each
										 // component is flagged as differing only when it is
										 // NaN itself.
										 RepresentsDifferentValues = double.IsNaN(x);
										 RepresentsDifferentValues2 = double.IsNaN(y);
										 RepresentsDifferentValues3 = double.IsNaN(z);
										 return new NVector3(x, y, z);
									 };
			List<Func<NVector3, ICommandBase?>> commandsWhenChanged = _values.Select(v => v.CommandWhenChanged).ToList();
			// A combined command exists only if every wrapped value supplies one.
			if (commandsWhenChanged.All(c => c != null))
			{
				CommandWhenChanged = CreateMultiCommand(facade, panel, commandsWhenChanged);
			}
			OnUserChanged = () =>
							{
								List<ICommandBase> commands = new List<ICommandBase>();
								foreach(UnitVectorValue p in _values)
								{
									// The edited texts and display value are copied into each
									// wrapped value through its own setters before that value is
									// asked for its command.
									p.BindableText  = BindableText;
									p.BindableText2 = BindableText2;
									p.BindableText3 = BindableText3;
									p.SetDisplayValue(DisplayValue);
									ICommandBase? c = p.OnUserChanged();
									if(c != null)
									{
										commands.Add(c);
									}
								}
								if(!commands.Any())
								{
									return null;
								}
								// Refreshes are suppressed before the combined command is
								// returned; its facade is taken from the first collected command.
								Panel().SuppressMultiEditRefreshes();
								return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel(), null);
							};
			EnabledCheck = MultiHelperMethods.IsEnabled(_values);
			VisibilityCheck = MultiHelperMethods.IsVisible(_values);
			DataSource = base_0;
			// The vector is checked by every wrapped validator, and Define merges their messages.
			ValidChange = vector => _values.Define(v => v.ValidChange?.Invoke(vector), false);
		}

		public override string BindableText
		{
			get => base.BindableText;
			set
			{
				DisplayValueIsInvalid = false;
				// Parsing and the no-change check come first, so invalid or unchanged input leaves
				// every wrapped value untouched.
				string? sourceText = CheckForValidEntry(value, NVector3.Component.X);
				if(sourceText == null)
				{
					return;
				}
				// Items whose vector is invalid are skipped. Each remaining item keeps its own
				// other two components, so a shared X edit can give different vectors.
				foreach(UnitVectorValue dispProp in _values.Where(v => v.DisplayValue.Value.IsValid()))
				{
					// double.Parse reads the wrapped texts in the current culture and throws if
					// one of them is not numeric.
					NVector3 temp = new NVector3(double.Parse(sourceText), double.Parse(dispProp.BindableText2), double.Parse(dispProp.BindableText3));
					DisplayUnitVector newVector = new DisplayUnitVector(temp.Normalize(), Facade().Building.Converter.DisplayFormatter);
					NVector3 vectorBldg = Converter.ToBuilding(newVector);
					dispProp.DisplayValue.Value = vectorBldg;
				}
				// A committed edit makes this component agree across all items.
				RepresentsDifferentValues = false;

				_bindableText = sourceText;
				RaisePropertyChanged(nameof(BindableText));
				// The staged texts are only written through to commands later, when ApplyChanges
				// runs.
				HasUncommittedChanges = true;
			}
		}

		public override string BindableText2
		{
			get => base.BindableText2;
			set
			{
				DisplayValueIsInvalid = false;
				string? sourceText = CheckForValidEntry(value, NVector3.Component.Y);
				if(sourceText == null)
				{
					return;
				}
				foreach(UnitVectorValue dispProp in _values.Where(v => v.DisplayValue.Value.IsValid()))
				{
					NVector3 temp = new NVector3(double.Parse(dispProp.BindableText), double.Parse(sourceText), double.Parse(dispProp.BindableText3));
					DisplayUnitVector newVector = new DisplayUnitVector(temp.Normalize(), Facade().Building.Converter.DisplayFormatter);
					NVector3 vectorBldg = Converter.ToBuilding(newVector);
					dispProp.DisplayValue.Value = vectorBldg;
				}
				RepresentsDifferentValues2 = false;

				_bindableText2 = sourceText;
				RaisePropertyChanged(nameof(BindableText2));
				HasUncommittedChanges = true;
			}
		}

		public override string BindableText3
		{
			get => base.BindableText3;
			set
			{
				DisplayValueIsInvalid = false;
				string?sourceText = CheckForValidEntry(value, NVector3.Component.Z);
				if(sourceText == null)
				{
					return;
				}
				foreach(UnitVectorValue dispProp in _values.Where(v => v.DisplayValue.Value.IsValid()))
				{
					NVector3 temp = new NVector3(double.Parse(dispProp.BindableText), double.Parse(dispProp.BindableText2), double.Parse(sourceText));
					DisplayUnitVector newVector = new DisplayUnitVector(temp.Normalize(), Facade().Building.Converter.DisplayFormatter);
					NVector3 vectorBldg = Converter.ToBuilding(newVector);
					dispProp.DisplayValue.Value = vectorBldg;
				}
				RepresentsDifferentValues3 = false;

				_bindableText3 = sourceText;
				RaisePropertyChanged(nameof(BindableText3));
				HasUncommittedChanges = true;
			}
		}

		public override void UpdateValue(DisplayUnitVector newValue, NVector3 bldg)
		{
			DisplayValue = newValue;
			// OnUserChanged returns null when no wrapped value produced a command, and then
			// nothing runs.
			ICommandBase? c = OnUserChanged?.Invoke();
			if (c == null)
			{
				return;
			}
			UpdateCommandDescriptionIfNeeded(c);
			c.Run();
		}

		protected override void ApplyChanges()
		{
			// Builds the vector from the three staged component texts and normalizes it, e.g. (1,
			// 1, 0) becomes about (0.707, 0.707, 0). If a text fails to parse, nothing is applied.
			if (!double.TryParse(_bindableText, out double x) || !double.TryParse(_bindableText2, out double y) || !double.TryParse(_bindableText3, out double z))
			{
				return;
			}
			NVector3 temp = new NVector3(x, y, z);
			DisplayUnitVector newVector = new DisplayUnitVector(temp.Normalize(), Facade().Building.Converter.DisplayFormatter);
			NVector3 vectorBldg = Converter.ToBuilding(newVector);
			DisplayValueIsInvalid = false;
			foreach (var v in _values)
			{
				// The first validator that returns a message stops the loop; that message stays in
				// InvalidValueText and nothing is applied.
				InvalidValueText = v.ValidChange?.Invoke(vectorBldg);
				if (InvalidValueText is not null)
				{
					return;
				}
			}
			UpdateValue(newVector, vectorBldg);
		}

		/// <summary>
		/// Returns the parsed number as current-culture text, or null for unparsable input or an
		/// unchanged value. When the component differs across items, its compare value is NaN, so
		/// any valid entry passes. For example, if X shows 0.5 on all items, typing 0.5 returns
		/// null.
		/// </summary>
		private string? CheckForValidEntry(string sourceText, NVector3.Component component, UnitVectorValue? value = null)
		{
			double? result = ArithmeticParser.ParseExpression(sourceText, out string? errorString, UnitType.Unitless, Facade().Building.Converter.DisplayFormatter.UnitsProfile, false);
			if(result == null)
			{
				DisplayValueIsInvalid = true;
				InvalidValueText = errorString;
				return null;
			}
			double dataValue;
			bool tHandle;
			if (component == NVector3.Component.X)
			{
				tHandle = RepresentsDifferentValues;
				dataValue = tHandle ? double.NaN : DisplayValue.Value.x;
			}
			else if (component == NVector3.Component.Y)
			{
				tHandle = RepresentsDifferentValues2;
				dataValue = tHandle ? double.NaN : DisplayValue.Value.y;
			}
			else if (component == NVector3.Component.Z)
			{
				tHandle = RepresentsDifferentValues3;
				dataValue = tHandle ? double.NaN : DisplayValue.Value.z;
			}
			else
			{
				// Only the X, Y and Z components are handled; any other value throws.
				throw new ArgumentException();
			}
			if(!tHandle && (double)result == dataValue)
			{
				return null;
			}
			return result.ToString();
		}

		public IEnumerable<object> Data { get; }

		public Func<IMultiPanel> Panel { get; }
		protected override void HandlePaste(double[] vals)
		{
			// The pasted values are normalized first, e.g. (3, 4, 0) becomes (0.6, 0.8, 0). Each
			// component then goes through its setter in turn, so each one is checked and applied
			// separately.
			NVector3 temp = new NVector3(vals[0], vals[1], vals[2]);
			NVector3 normTemp = temp.Normalize();
			BindableText  = normTemp.x.ToString(CultureInfo.CurrentCulture);
			BindableText2 = normTemp.y.ToString(CultureInfo.CurrentCulture);
			BindableText3 = normTemp.z.ToString(CultureInfo.CurrentCulture);
		}
	}
}
