/*
 * Starts a prompted workflow that adds a network alignment, titled as a bundle alignment in the
 * menu and workflow, then adds instruments, point groups and nominal point groups to it before
 * making it active. All steps share one ToyHolder that is filled by the add step and read through
 * lambdas, so later steps see the toy only once it exists.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.Localization;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public class AddNetworkAlignmentUserAction: SubscribingUserAction
  {
    protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;
    public AddNetworkAlignmentUserAction(IFacade facade) : base(facade) { }
    protected override async Task OnExecute()
    {
      // ActivateAfterAdd is set false; activation appears instead as the last step in the list,
      // after all inputs are added.
      var networkAlingmentCmd = new AddNetworkAlignmentCommand(Facade) { ActivateAfterAdd = false };
      var alignmentHolder = new ToyHolder<AlignmentNetwork>();
      var addNetworkAlignStep = new AddToyStep<AlignmentNetwork>(Facade, () => networkAlingmentCmd, alignmentHolder);
      var showNetworkAlignStep = new ShowToyPropertiesStep(Facade, () => alignmentHolder.Toy.YieldList<AlignmentNetwork>());
      var addInstrumentsStep = new AddInstrumentsToNetworkAlignmentStep(Facade, () => alignmentHolder.Toy);
      var addPointGroupsStep = new AddPointGroupsToNetworkAlignmentStep(Facade, () => alignmentHolder.Toy);
      var addNominalPointGroupsStep = new AddNominalPointGroupsToNetworkAlignmentStep(Facade, () => alignmentHolder.Toy);
      var activateNetworkAlignment = new SetAlignmentActiveStep(Facade, () => alignmentHolder.Toy);

      var prompts = new List<IPromptStep>
      {
        addNetworkAlignStep,
        showNetworkAlignStep,
        addInstrumentsStep,
        addPointGroupsStep,
        addNominalPointGroupsStep,
        activateNetworkAlignment
      };

      // The workflow title and MenuTitle both use Add_Bundle_Alignment, while the script recorder
      // is given the AddNetworkAlignmentCommand type.
      var workflow = new PromptWorkflow(Facade, prompts, () => CommandStrings.Add_Bundle_Alignment)
      { LogSingleCommandToScriptRecorder = typeof(AddNetworkAlignmentCommand) };

      Facade.PromptingManager.BeginPrompt(workflow);
    }
    public override string MenuTitle => CommandStrings.Add_Bundle_Alignment;
    public override string IconResource => "BundleAlignmentIcon";
    public override string Tooltip => TooltipStrings.AddBundleAlignmentTooltip;



  }
}
