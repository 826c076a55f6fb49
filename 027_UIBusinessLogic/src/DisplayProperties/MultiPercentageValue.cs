/*
 * Shows several percentage values as one control whose base is created with the progress bar on.
 * OnUserChanged clears the mixed flag, copies this DisplayValue into every item and wraps their
 * commands in one MultiPropertyPanelCommand. DataSource compares every item with the first and
 * rebuilds the enabled and visibility checks each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Commands.Base;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.DisplayProperties
{
	public class MultiPercentageValue : PercentageValue, IMultiValue
	{
		/// <summary>
		/// Declared with new, so it hides the inherited Panel member with the multi-panel accessor.
		/// </summary>
		public new Func<IMultiPanel> Panel { get; }

		public MultiPercentageValue(IFacade facade, IEnumerable<PercentageValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
			: base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, showProgressBar: true)
		{
			Panel = panel;
			IList<PercentageValue> values = valuesIn as IList<PercentageValue> ?? valuesIn.ToList();
			List<Func<double, ICommandBase>> commandGenerators = values
				.Select(v => v.CommandWhenChanged)
				.ToList();

			// The combined command is built only if every item has a generator.
			if (commandGenerators.All(c => c != null))
				CommandWhenChanged = CreateMultiCommand(facade, panel, commandGenerators);

			OnUserChanged = () =>
			{
				// reset RepresentsDifferentValues flag so it doesn't stay true after the user changes
				// (which causes the slider to be stuck in the invalid?) state
				RepresentsDifferentValues = false;

				List<ICommandBase> commands = new List<ICommandBase>();
				foreach (PercentageValue v in values)
				{
					v.DisplayValue.Value = DisplayValue.Value;
					ICommandBase command = v.OnUserChanged();
					if (command != null)
						commands.Add(command);
				}

				if (!commands.Any())
					return null;

				Panel().SuppressMultiEditRefreshes();
				return new MultiPropertyPanelCommand(commands[0].Facade, commands, panel());
			};

			PercentageValue first = values.FirstOrDefault();

			// Validation defers to the first item alone.
			ValidChange = (double newValue) => first?.ValidChange?.Invoke(newValue);

			DataSource = () =>
			{
				var firstValue = first?.DataSource?.Invoke();

				// The set counts as mixed if any item's value is not within tolerance of the first
				// item's value.
				RepresentsDifferentValues = values.Any(p => !(p?.DataSource?.Invoke()).IsEqualWithinTolerance(firstValue));
				EnabledCheck = MultiHelperMethods.IsEnabled(values);
				VisibilityCheck = MultiHelperMethods.IsVisible(values);

				return values.Select((PercentageValue v) => v.DataSource?.Invoke()).Define(v => v, true);
			};

			// First() throws on an empty list, so at least one item is required.
			PercentageValue firstV = values.First();
			Tooltip = firstV.Tooltip;
			_labelFunc = () => firstV.Label;
			IsReadOnly = values.Any(d => d._isReadOnly);

			// The progress bar setting and the range come from the items through Define, replacing
			// the showProgressBar argument given to the base.
			ShowProgressBar = values.Define(v => v.ShowProgressBar);
			MinValue = values.Define(v => v.MinValue);
			MaxValue = values.Define(v => v.MaxValue);
		}

	}
}
