/*
 * Starts the mirror workflow by opening a prompt that asks the user to select CAD, instead of
 * mirroring anything directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.CAD;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands.CAD
{
  public class MirrorCadUserAction : SubscribingUserAction
  {
    #region Properties

    protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="facade">the Facade we have to use to interact with the rest of the application</param>
    public MirrorCadUserAction(IFacade facade)
        : base(facade)
    { }

    #endregion

    #region Abstract class implementation

    protected override async Task OnExecute()
    {
      // The step starts with an empty list of CAD toys rather than taking the current context's
      // selection.
      var mirrorCadStep = new SelectCadForMirrorStep(Facade, new List<CADToy>());
      var promptWorkflow = new PromptWorkflow(Facade, mirrorCadStep, () => PromptingStrings.Select_CAD);
      // OnExecute awaits nothing, so it finishes as soon as the prompt has begun.
      Facade.PromptingManager.BeginPrompt(promptWorkflow);
    }

    public override string MenuTitle => CommandStrings.MirrorCad;

    public override string IconResource => "MirrorCadIcon";

    public override string Tooltip => TooltipStrings.MirrorCadTooltip;
    #endregion
  }
}
