/*
 * Combines several unitless display properties into one editable property for a multi-selection
 * panel. DataSource reads every wrapped value, sets RepresentsDifferentValues when they do not
 * match the first, and refreshes the enabled and visible checks. OnUserChanged copies the edited
 * value into each item and wraps the commands they return in one MultiPropertyPanelCommand.
 * Tooltip, label and validation come from the first item.
 */
#nullable enable
using GARSALIA.Core;

using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
	public class MultiUnitlessValue : UnitlessValue, IMultiValue
	{
		public Func<IMultiPanel> Panel { get; }

		public MultiUnitlessValue(IFacade? facade, IEnumerable<UnitlessValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel) : 
			base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false, -1)
		{
			Panel = panel;
			IList<UnitlessValue> values = valuesIn as IList<UnitlessValue> ?? valuesIn.ToList();
			// This is assigned before the empty check, so editing still works with no items, but
			// then no commands are produced and it returns null.
			OnUserChanged = () =>
							{
								RepresentsDifferentValues = false;
								List<ICommandBase> commands = new List<ICommandBase>();
								foreach(UnitlessValue p in values)
								{
									// The raw display value is copied to each item directly,
									// without going through its text parsing.
									p.DisplayValue.Value = DisplayValue.Value;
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
								Panel().SuppressMultiEditRefreshes();
								return new MultiPropertyPanelCommand(commands[0].Facade, commands, panel(), null);
							};
			UnitlessValue? first = values.FirstOrDefault();
			// With no items, the constructor stops here, so DataSource, validation, limits and
			// read-only state keep their base settings.
			if(first == null)
			{
				return;
			}
			List<Func<double, ICommandBase?>> commandsWhenChanged = values.Select(v => v.CommandWhenChanged).ToList();
			if (commandsWhenChanged.All(c => c != null))
			{
				CommandWhenChanged = CreateMultiCommand(facade, panel, commandsWhenChanged);
			}
			ValidChange = newValue => first.ValidChange?.Invoke(newValue);
			Func<double?> base_1 = () =>
								   {
									   double? firstValue = first.DataSource?.Invoke();
									   // An item with no DataSource counts as differing; the
									   // others are compared with the first value by
									   // IsEqualWithinTolerance at 1e-14.
									   RepresentsDifferentValues = values.Any(p => p?.DataSource == null || !p.DataSource().IsEqualWithinTolerance(firstValue, 1e-14));
									   EnabledCheck = MultiHelperMethods.IsEnabled(values);
									   VisibilityCheck = MultiHelperMethods.IsVisible(values);
									   return values.Select(v =>
															{
																double? value = v.DataSource?.Invoke();
																return value == null ? null : value;
															}).Define(v => v, true);
								   };
			DataSource = base_1;
			UnitlessValue value = values.First();
			Tooltip = value.Tooltip;
			_labelFunc = () => value.Label;
			// One read-only item makes the whole property read-only.
			IsReadOnly = values.Any(d => d._isReadOnly);
			MinValue = values.Define(v => v.MinValue, false);
			MaxValue = values.Define(v => v.MaxValue, false);
		}
	}
}
