/*
 * Builds the display field for an angle parameter. The field carries the parameter's units type
 * and read-only flag, reads the value through DataSource and turns each edit into a set-value
 * command built by the base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for angle parameters
	/// </summary>
	public class AngleParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IAngleRangedDouble, InstrumentAngleValue>
	{
		public static readonly AngleParameterDisplayPropFactory Instance = new AngleParameterDisplayPropFactory();

		protected override InstrumentAngleValue CreateDisplayProperty(IAngleRangedDouble parameter)
		{
			var result = new InstrumentAngleValue(
				() => Facade,
				() => GetLabel(parameter),
				parameter.UnitsType,
				DisplayPropertyTooltip.None,
				parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies the parameter's MinRange and MaxRange onto the field so edits are bounded by
			// them.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
