/*
 * Shows a length in a unit chosen at call time rather than in the building's display unit,
 * converting between building units and that unit in both directions.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
	public class DisplayOnlyLengthValue : LengthValue
	{
		private readonly Func<UnitOfLength.UnitType> _displayLengthUnit;

		public DisplayOnlyLengthValue(Func<IFacade> facade, Func<string> label, Func<UnitOfLength.UnitType> lengthUnitFunc, DisplayPropertyTooltip toolTip, bool readOnly = false)
			: base(facade, label, toolTip, readOnly)
		{
			_displayLengthUnit = lengthUnitFunc;
		}

		/// <summary>
		/// A new formatter is built on each access, so a change in the unit returned by the
		/// delegate shows up on the next read.
		/// </summary>
		protected override IDisplayFormatter DisplayFormatter =>
			new DisplayFormatter(Facade().Building.Converter.DisplayFormatter) { LengthUnits = _displayLengthUnit() };

		/// <summary>
		/// When the display length has no value, 0 is stored rather than converted.
		/// </summary>
		protected override double GetDataSourceValue(DisplayLength displayLength) =>
			displayLength.Value is not { } val ? 0 : UnitOfLength.Convert(val, DisplayFormatter.UnitsProfile, Converter.BuildingUnits);

		protected override DisplayLength GetDisplayValue(double? newValue) =>
			!newValue.HasValue
				? new DisplayLength(DisplayFormatter)
				: new DisplayLength(UnitOfLength.Convert(newValue.Value, Converter.BuildingUnits, DisplayFormatter.UnitsProfile), DisplayFormatter);
	}
}
