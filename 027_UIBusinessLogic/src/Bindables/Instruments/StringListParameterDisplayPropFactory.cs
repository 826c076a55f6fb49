/*
 * Builds a dropdown field for a string-list parameter. The options are the parameter's Modes and
 * the current item is its Selected, each shown by its translated value. Options are matched
 * through the value comparer of the concrete string parameter type, and a user change becomes a
 * command that sets Selected.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Commands.Base;
using GARSALIA.Core;
using Prism.Ioc;
using UI.Localization;
using GARSALIA.Instruments;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for string list parameters (dropdown lists)
	/// </summary>
	public class StringListParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamStringList, SelectableValue<IActionParamString>>
	{
		public static readonly StringListParameterDisplayPropFactory Instance = new StringListParameterDisplayPropFactory();
		
		private string GetOptionName(object param)
		{
			return (param as IActionParamString)?.value.Translate() ?? "";
		}
		
		
		/// <summary>
		/// Both arguments are cast to the concrete ActionParamString, so any other implementation
		/// of the interface throws InvalidCastException.
		/// </summary>
		private bool CheckOptionEquality(IActionParamString one, IActionParamString two)
			=> ActionParamString.ValueComparer.Equals((ActionParamString)one, (ActionParamString)two);
		
		protected override SelectableValue<IActionParamString> CreateDisplayProperty(IActionParamStringList parameter)
		{
			// The variable is declared before it is assigned so the OnUserChanged lambda can refer
			// to the new object. The lambda reads CurrentSelection when the user changes it, not
			// at creation.
			SelectableValue<IActionParamString> newDisplayProp = null;
			newDisplayProp = new SelectableValue<IActionParamString>(false,
				() => parameter.Modes,
				() => parameter.Selected,
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None,
				null,
				param => GetOptionName(param),
				CheckOptionEquality)
			{
				OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, parameter, nameof(parameter.Selected), newDisplayProp.CurrentSelection, ToUpdateWhenChange)
			};
			return newDisplayProp;
		}
	}
}
