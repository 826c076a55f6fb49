/*
 * Context-menu action that associates candidate clouds from the context toys with an instrument
 * the user selects. AddUserActionsForContext always adds it and ignores the passed lists.
 * CanExecute then enables it only when the candidate clouds allow the command. Execution runs a
 * one-step prompt that turns the instrument selection into the association command.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class AssociateCloudsWithInstrumentUserAction : UserAction
{
	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _,
												List<IToyViewModel> __, List<Toy> ___)
	{
		actionList.Add(new AssociateCloudsWithInstrumentUserAction(facade));
	}

	private AssociateCloudsWithInstrumentUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        var step = new SelectInstrumentCustomCommandStep(Facade, GetCommandFromInstrumentSelection);
        Facade.PromptingManager.BeginPrompt(
            new PromptWorkflow(Facade, step, () => CommandStrings.Associate_Instrument_with_Cloud, null));
    }

    /// <summary>
    /// Callback for the selection step. It recomputes the candidate clouds from the context toys at
    /// the moment of selection and builds the command for the chosen instrument.
    /// </summary>
    private ICommandBase? GetCommandFromInstrumentSelection(Instrument likelyInstrument)
    {
        var candidateClouds = AssociateCloudsWithInstrumentCommand.GetCandidateClouds(ContextToys);
        return new AssociateCloudsWithInstrumentCommand(Facade, candidateClouds, likelyInstrument);
    }

    protected override bool CanExecute()
    {
        var candidateClouds = AssociateCloudsWithInstrumentCommand.GetCandidateClouds(ContextToys);
        return AssociateCloudsWithInstrumentCommand.CanExecute(candidateClouds);
    }

    public override string MenuTitle => CommandStrings.Associate_Instrument_with_Cloud;
}
