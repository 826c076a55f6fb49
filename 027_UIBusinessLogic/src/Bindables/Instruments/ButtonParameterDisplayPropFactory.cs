/*
 * Builds a left-aligned button for a button parameter. The button comes out of the factory with no
 * click handler, so a caller must call SetupOnUserClicked with the facade and owning action to
 * make it do anything.
 */
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for button parameters
	/// </summary>
	public class ButtonParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamButton, ButtonValue>
	{
		public static readonly ButtonParameterDisplayPropFactory Instance = new ButtonParameterDisplayPropFactory();

		protected override ButtonValue CreateDisplayProperty(IActionParamButton parameter)
		{
			return new ButtonValue(
				null,
				() => GetLabel(parameter),
				DisplayPropertyTooltip.None,
				HorizontalAlignment.Left);
		}

		public static void SetupOnUserClicked(ButtonValue newDisplayProp, IFacade facade, InstrumentAction instrumentAction, IActionParamButton parameter)
		{
			// Marks the named parameter pressed before the task starts, so the press call sees the
			// flag. The press then runs on the thread pool, and the handler returns null without
			// waiting for it.
			newDisplayProp.OnUserClicked = () =>
			{
				(instrumentAction.GetParameterByName(parameter.name) as ActionParamButton).bIsPressed = true;
				Task.Run(() => { 
					facade.InstManager.PrimaryHudModel.LiveInstrument.InstrumentActionButtonPress(instrumentAction, out var _);
				});
				return null;
			};
		}
	}
}
