/*
 * Merges several ulong display properties into one editable property for a multi-selection panel.
 * Reading goes through DataSource, which queries every wrapped value, flags disagreement and
 * refreshes the enabled and visible checks. Writing goes through OnUserChanged, which pushes the
 * edited value into each wrapped value and bundles their commands into one
 * MultiPropertyPanelCommand. Validation, tooltip and label come from the first wrapped value,
 * while limits and step size are combined across all of them.
 */
#nullable enable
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
	public class MultiUlongValue : UlongValue, IMultiValue
	{
		public Func<IMultiPanel> Panel { get; }

		public MultiUlongValue(IFacade? facade, IEnumerable<UlongValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel) : 
			base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false)
		{
			Panel = panel;
			// The input is enumerated once here so that the lambdas below reuse one list instead
			// of re-running a lazy sequence.
			IList<UlongValue> values = valuesIn as IList<UlongValue> ?? valuesIn.ToList();
			List<Func<ulong, ICommandBase?>> commandsWhenChanged = values.Select(v => v.CommandWhenChanged).ToList();
			// A combined command is built only when every wrapped value has one; otherwise
			// CommandWhenChanged keeps whatever the base set.
			if (commandsWhenChanged.All(c => c != null))
			{
				CommandWhenChanged = CreateMultiCommand(facade, panel, commandsWhenChanged);
			}
			OnUserChanged = () =>
							{
								RepresentsDifferentValues = false;
								List<ICommandBase> commands = new List<ICommandBase>();
								foreach(UlongValue p in values)
								{
									// Each wrapped value must hold the new value before its own
									// OnUserChanged builds a command from it.
									p.UpdateValue(BuildingValue);
									ICommandBase? c = p.OnUserChanged?.Invoke();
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
			UlongValue? first = values.FirstOrDefault();
			// Only the first wrapped value validates, so limits that exist only on later items are
			// not checked here.
			ValidChange = newValue => first?.ValidChange?.Invoke(newValue);
			Func<ulong?> base_1 = () =>
								  {
									  ulong? firstValue = first?.DataSource?.Invoke();
									  // For example, sources returning 5, 5 and 7 set
									  // RepresentsDifferentValues to true.
									  RepresentsDifferentValues = values.Any(p => p == null ? firstValue != null : p.DataSource?.Invoke() != firstValue);
									  EnabledCheck = MultiHelperMethods.IsEnabled(values);
									  VisibilityCheck = MultiHelperMethods.IsVisible(values);
									  return values.Select(v =>
														   {
															   ulong? value = v.DataSource?.Invoke();
															   return value == null ? null : value;
														   }).Define(v => v, true);
								  };
			DataSource = base_1;
			// First throws on empty input, unlike the FirstOrDefault calls above.
			UlongValue value = values.First();
			Tooltip = value.Tooltip;
			_labelFunc = () => value.Label;
			MinValue = values.Define(v => v.MinValue, false);
			MaxValue = values.Define(v => v.MaxValue, false);
			StepSize = values.Define(v => v.StepSize, false);
			// One read-only item makes the whole property read-only.
			IsReadOnly = values.Any(d => d._isReadOnly);
		}
	}
}
