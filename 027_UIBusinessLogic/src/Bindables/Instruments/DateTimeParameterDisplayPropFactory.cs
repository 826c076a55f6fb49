/*
 * Builds a DateTime field for a DateTime parameter. The label is translated when read, the value
 * is pulled from the parameter through DataSource, and each edit becomes a set-value command built
 * by the base class.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for DateTime parameters
	/// </summary>
	public class DateTimeParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamDateTime, DateTimeValue>
	{
		public static readonly DateTimeParameterDisplayPropFactory Instance = new DateTimeParameterDisplayPropFactory();

		protected override DateTimeValue CreateDisplayProperty(IActionParamDateTime parameter)
		{
			return new DateTimeValue(
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};
		}
	}
}
