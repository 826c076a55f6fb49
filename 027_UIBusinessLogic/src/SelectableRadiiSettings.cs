/*
 * Adapts the probe radius choice to a selectable-value control whose options are the static radius
 * list followed by a localized Custom string. The current selection is read through the settings
 * getter. A new choice is applied by copying those settings, changing the copy and returning the
 * command made by the supplied factory, so the live settings are not changed here. The comparer
 * keeps radius values from being matched against the Custom string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic
{
	public class SelectableRadiiSettings : ISelectableValueSettings_withCommand<object>
	{
		public static readonly string CustomStringIdentifier = Strings.Custom;

		readonly Func<PlaySetProbeSettings> _getSettings;
		readonly Func<PlaySetProbeSettings, SetViewModelPropertyCommand> _getSetViewModelSettingsCommand;
		readonly List<object> _availableOptions;

		public IEqualityComparer<object> EqualityComparer { get; } = SelectableRadiiEqualityComparer.Instance;

		public SelectableRadiiSettings(Func<PlaySetProbeSettings> getSettings, Func<PlaySetProbeSettings, SetViewModelPropertyCommand> getSetViewModelSettingsCommand)
		{
			_getSettings = getSettings;
			_getSetViewModelSettingsCommand = getSetViewModelSettingsCommand;

			// Custom must stay last, because GetCurrentSelected returns Last() for manually
			// defined radii.
			_availableOptions = new List<object>(RadiusWithUnits.StaticRadiusOptions);
			_availableOptions.Add(CustomStringIdentifier);
		}

		public bool AvailableOptionsChange => false;

		public string DisplayPropertyLabel => Strings.Probe_Diameter;

		public IEnumerable<object> GetAvailableOptions()
		{
			return _availableOptions;
		}

		public object GetCurrentSelected()
		{
			var selectedRadius = _getSettings();

			if (selectedRadius.RadiusIsDefinedManually)
				return _availableOptions.Last();

			return selectedRadius.SelectedRadius;
		}

		public bool GetIsEnabled()
		{
			return true;
		}

		/// <summary>
		/// A radius maps to its localized name, a string (the Custom entry) is shown as it is, and
		/// any other type throws.
		/// </summary>
		public string GetLocalizedKey(object selectableValueItem)
		{
			switch (selectableValueItem)
			{
				case RadiusWithUnits radiusWithUnits:
					return RadiusWithUnits.GetLocalizedName(radiusWithUnits);

				case string radiusAsString:
					return radiusAsString;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// A preset radius sets the preselected radius on the copy; any string only switches the
		/// copy to manual definition.
		/// </summary>
		public ICommandBase CommandWhenChanged(object newValue)
		{
			var target = _getSettings().MakeCopy();

			switch (newValue)
			{
				case RadiusWithUnits radiusWithUnits:
					target.SetDesiredPreselectedRadius(radiusWithUnits);
					return _getSetViewModelSettingsCommand(target);

				case string:
					target.RadiusIsDefinedManually = true;
					return _getSetViewModelSettingsCommand(target);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// A radius equals only another radius by its own Equals; any other pair falls back to
		/// object.Equals.
		/// </summary>
		class SelectableRadiiEqualityComparer : IEqualityComparer<object>
		{
			internal static readonly SelectableRadiiEqualityComparer Instance = new();

			public bool Equals(object x, object y)
			{
				if (ReferenceEquals(x, y))
					return true;

				if (x is RadiusWithUnits)
				{
					if (!(y is RadiusWithUnits))
						return false;

					return x.Equals(y);
				}

				return object.Equals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return obj.GetHashCode();
			}
		}
	}
}
