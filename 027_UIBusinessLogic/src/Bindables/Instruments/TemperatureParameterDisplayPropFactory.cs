/*
 * Builds the display field for a temperature parameter, carrying its units type and read-only
 * flag. It reads the value through DataSource and turns each edit into a set-value command built
 * by the base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for temperature parameters
	/// </summary>
	public class TemperatureParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<ITemperatureRangedDouble, InstrumentTemperatureValue>
	{
		public static readonly TemperatureParameterDisplayPropFactory Instance = new TemperatureParameterDisplayPropFactory();

		protected override InstrumentTemperatureValue CreateDisplayProperty(ITemperatureRangedDouble parameter)
		{
			var result = new InstrumentTemperatureValue(
				() => Facade,
				() => GetLabel(parameter),
				parameter.UnitsType,
				DisplayPropertyTooltip.None,
				parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies the parameter's MinRange and MaxRange onto the field so temperature edits
			// stay inside that range.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
