/*
 * Builds the display field for a percentage parameter. It makes a unitless value bounded by the
 * parameter's range, reads the value through DataSource, and wraps it in an iterator so both
 * direct edits and stepping send set-value commands built by the base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for percentage parameters
	/// </summary>
	public class PercentageParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IPercentageParamDoubleWithRange, UnitlessIterator>
	{
		public static readonly PercentageParameterDisplayPropFactory Instance = new PercentageParameterDisplayPropFactory();

		protected override UnitlessIterator CreateDisplayProperty(IPercentageParamDoubleWithRange parameter)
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
			SetMinMax(result, parameter);
			// The iterator gets the same command factory as the inner value, so a step writes the
			// parameter just as a typed edit does.
			return new UnitlessIterator(() => Facade, result, (newVal) => GetCommand(parameter, newVal));
		}
	}
}
