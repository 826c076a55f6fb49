/*
 * Builds the display field for a length parameter, carrying its units type and read-only flag. It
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
	/// Factory for length parameters
	/// </summary>
	public class LengthParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<ILengthRangedDouble, InstrumentLengthValue>
	{
		public static readonly LengthParameterDisplayPropFactory Instance = new LengthParameterDisplayPropFactory();

		protected override InstrumentLengthValue CreateDisplayProperty(ILengthRangedDouble parameter)
		{
			var result = new InstrumentLengthValue(
				() => Facade,
				() => GetLabel(parameter),
				parameter.UnitsType,
				DisplayPropertyTooltip.None,
				parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies the parameter's MinRange and MaxRange onto the field as its edit bounds.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
