/*
 * Builds a bool field for a bool parameter. The label is translated when read, the current value
 * is pulled from the parameter through DataSource, and each change the user makes becomes a
 * set-value command built by the base class.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for bool parameters
	/// </summary>
	public class BoolParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamBool, BoolValue>
	{
		public static readonly BoolParameterDisplayPropFactory Instance = new BoolParameterDisplayPropFactory();

		protected override BoolValue CreateDisplayProperty(IActionParamBool parameter)
		{
			return new BoolValue(
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
		}
	}
}
