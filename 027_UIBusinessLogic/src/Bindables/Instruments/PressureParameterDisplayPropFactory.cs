/*
 * Builds the display field for a pressure parameter, carrying its units type and read-only flag.
 * It reads the value through DataSource and turns each edit into a set-value command built by the
 * base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for pressure parameters
	/// </summary>
	public class PressureParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IPressureRangedDouble, InstrumentPressureValue>
	{
		public static readonly PressureParameterDisplayPropFactory Instance = new PressureParameterDisplayPropFactory();

		protected override InstrumentPressureValue CreateDisplayProperty(IPressureRangedDouble parameter)
		{
			var result = new InstrumentPressureValue(
				() => Facade,
				() => GetLabel(parameter),
				parameter.UnitsType,
				DisplayPropertyTooltip.None,
				parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies MinRange and MaxRange onto the field so pressure edits stay in the
			// parameter's range.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
