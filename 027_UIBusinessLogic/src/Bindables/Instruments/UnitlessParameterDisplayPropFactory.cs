/*
 * Builds a unitless number field for a unitless ranged parameter with the parameter's read-only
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
	/// Factory for unitless parameters
	/// </summary>
	public class UnitlessParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IUnitlessParamDoubleWithRange, UnitlessValue>
	{
		public static readonly UnitlessParameterDisplayPropFactory Instance = new UnitlessParameterDisplayPropFactory();
		
		protected override UnitlessValue CreateDisplayProperty(IUnitlessParamDoubleWithRange parameter)
		{
			var result = new UnitlessValue(
				() => Facade,
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None,
				parameter.isReadOnly,
				-1)
			{ 
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
			// Copies the parameter's MinRange and MaxRange onto the field as its bounds.
			SetMinMax(result, parameter);
			return result;
		}
	}
}
