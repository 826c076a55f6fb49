/*
 * Builds and starts a prompted workflow that creates a cloud-to-cloud alignment and guides the
 * user through setting it up. OnExecute creates a shared toy holder, a guide-point list and one
 * create command, then gives lambdas over them to six prompt steps, so each step reads the state
 * as it is when the lambda is invoked. The workflow is handed to the prompting manager through
 * BeginPrompt, and OnExecute awaits nothing itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public class AddCloudToCloudAlignmentUserAction: UserAction
  {
    public AddCloudToCloudAlignmentUserAction(IFacade facade) : base(facade)
    {
    }
    protected override async Task OnExecute()
    {
      // The holder starts empty and is filled by the add step; every later step reads
      // toyHolder.Toy only through a lambda, so those steps depend on the add step having set it
      // first.
      var toyHolder = new ToyHolder<CloudToCloudAlignmentToy>();
      var guidePoints = new List<BestFitPoint>();
      var createCmd = new AddCloudToCloudAlignmentCommand(Facade);
      // The moving-cloud selection gets a fourth argument, the clouds already under the fixed
      // bucket, including those inside containers.
      var steps = new List<IPromptStep>
      {
         new AddToyStep<CloudToCloudAlignmentToy>(Facade, () => createCmd, toyHolder),
         new ShowToyPropertiesStep(Facade, () => toyHolder.Toy.Yield()),
         new SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(Facade, () => PromptingStrings.PickFixedCloudPrompt, ()=>toyHolder.Toy.GetFixedBucket()),
         new SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(
             Facade,
             ()=>PromptingStrings.PickMovingCloudPrompt,
             ()=>toyHolder.Toy.GetMovingBucket(),
             ()=>toyHolder.Toy.GetFixedBucket().GetChildToysOfTypeAndDrillContainers<Cloud>()),
         new CloudToCloudGuidePointsStep(Facade, ()=> toyHolder.Toy, ()=>guidePoints),
         new AlignCloudToCloudWithGuidePointsStep(Facade, ()=> createCmd, ()=>toyHolder.Toy, ()=>guidePoints)
      };
      // The same createCmd instance is given to the first and last steps, and its type is the one
      // named for the script recorder.
      var workflow = new PromptWorkflow(Facade, steps, () => CommandStrings.Cloud_to_Cloud_Alignment)
      { LogSingleCommandToScriptRecorder = typeof(AddCloudToCloudAlignmentCommand) };
      Facade.PromptingManager.BeginPrompt(workflow);
    }
    public override string MenuTitle => CommandStrings.Add_Cloud_to_Cloud_Alignment;
    public override string IconResource => "CloudToCloudAlignmentIcon";
    public override string Tooltip => TooltipStrings.CloudToCloudAlignmentTooltip;

  }
}
