/*
 * Builds a text field for a string parameter. The field is always read-only whatever the parameter
 * says, and it has no change command, so it only shows the value it reads through DataSource.
 */
using Prism.Ioc;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for string parameters
	/// </summary>
	public class StringParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamString, UI.BusinessLogic.DisplayProperties.TextValue>
	{
		public static readonly StringParameterDisplayPropFactory Instance = new StringParameterDisplayPropFactory();

		protected override UI.BusinessLogic.DisplayProperties.TextValue CreateDisplayProperty(IActionParamString parameter)
		{
			// The label and facade are read through lambdas, so they reflect the values current
			// when the field renders.
			return new UI.BusinessLogic.DisplayProperties.TextValue(
				() => Facade,
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None,
				isReadOnly: true)
			{ 
				DataSource = () => parameter.value,
			};
		}
	}
}
