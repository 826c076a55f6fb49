/*
 * Builds the display field for a frequency parameter with the parameter's read-only flag. It reads
 * the value through DataSource, bounds edits by the parameter's range, and turns each change into
 * a set-value command built by the base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for frequency parameters
	/// </summary>
	public class FrequencyParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IFrequencyParamDoubleWithRange, InstrumentFrequencyValue>
	{
		public static readonly FrequencyParameterDisplayPropFactory Instance = new FrequencyParameterDisplayPropFactory();

		protected override InstrumentFrequencyValue CreateDisplayProperty(IFrequencyParamDoubleWithRange parameter)
		{
			var result = new InstrumentFrequencyValue(
				() => Facade,
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None,
				parameter.isReadOnly,
				-1)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies MinRange and MaxRange onto the field so edits stay in the parameter's range.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
