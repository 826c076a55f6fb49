/*
 * Builds the display field for a time parameter, carrying its units type and read-only flag. It
 * reads the value through DataSource and turns each edit into a set-value command built by the
 * base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for time parameters
	/// </summary>
	public class TimeParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<ITimeRangedDouble, InstrumentTimeValue>
	{
		public static readonly TimeParameterDisplayPropFactory Instance = new TimeParameterDisplayPropFactory();

		protected override InstrumentTimeValue CreateDisplayProperty(ITimeRangedDouble parameter)
		{
			var result = new InstrumentTimeValue(
				() => Facade,
				() => GetLabel(parameter),
				parameter.UnitsType,
				DisplayPropertyTooltip.None,
				parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies MinRange and MaxRange onto the field as its edit bounds.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
