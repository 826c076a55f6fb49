/*
 * Starts a prompted workflow that adds a frame-to-frame alignment and collects its primary,
 * secondary and origin inputs. It assembles its own step list instead of using
 * AlignmentUserActionBase, but follows a similar order: add the alignment, show its properties,
 * pick the instrument, pick the inputs, make it active and set a measurement target. Here the
 * instrument is chosen before the inputs rather than after them. Every step reaches the alignment
 * through alignmentHolder, so each lambda reads the state as it is when the step calls it.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.Localization;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public class AddFrameAlignUserAction : SubscribingUserAction
  {
    protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;
    public AddFrameAlignUserAction(UI.Interfaces.Data.IFacade facade) : base(facade){}

    protected override async Task OnExecute()
    {
      var instrumentHolder = new ToyHolder<Instrument>();
      // The holder gets a factory for AlignmentFrameToFrame and the instrument holder; the
      // alignment itself exists only after AddAlignmentStep runs.
      var alignmentHolder = new AlignmentHolder(() => new AlignmentFrameToFrame(), instrumentHolder);
      var steps = new List<IPromptStep>
        {
           new AddAlignmentStep(Facade, alignmentHolder),
           new ShowToyPropertiesStep(Facade, () => alignmentHolder.Alignment.YieldList<Alignment>()),
           new SelectInstrumentForAlignmentStep(Facade, alignmentHolder),
           new SelectInputsForFrameFromAxesStep(Facade, ()=>alignmentHolder.Alignment.GetFrameConstruction(), ()=>alignmentHolder.Alignment.GetFrameConstruction().GetPrimaryBucket(), () => PromptingStrings.SelectPrimaryFeaturesPrompt),
           new SelectInputsForFrameFromAxesStep(Facade, ()=>alignmentHolder.Alignment.GetFrameConstruction(), ()=>alignmentHolder.Alignment.GetFrameConstruction().GetSecondaryBucket(), () => PromptingStrings.SelectSecondaryFeaturesPrompt, () => !alignmentHolder.Alignment.GetFrameConstruction().GetPrimaryBucket().GetDirectChildToys ().Any()),
           new SelectInputsForFrameFromAxesStep(Facade, ()=>alignmentHolder.Alignment.GetFrameConstruction(), ()=>alignmentHolder.Alignment.GetFrameConstruction().GetOriginBucket(), () => PromptingStrings.SelectTertiaryFeaturePrompt, () => !alignmentHolder.Alignment.GetFrameConstruction().GetPrimaryBucket().GetDirectChildToys ().Any()),
           new SetAlignmentActiveStep(Facade, () => alignmentHolder.Alignment),
           new SetFirstInvalidInputAsMeasurementTarget(Facade, ()=>alignmentHolder.Alignment.GetFrameConstruction().GetInputBucket(), ()=> {var instruments = alignmentHolder.Alignment.GetInstruments(); return instruments == null ? null: instruments.FirstOrDefault();})
        };

      Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle) { LogSingleCommandToScriptRecorder = typeof(AddAlignmentCommand) });
    }

    public override string MenuTitle => CommandStrings.Add_Frame_Alignment;

    public override string IconResource => "FrameToFrameAlignmentIcon";

    public override string Tooltip => TooltipStrings.AddFrameAlignmentTooltip;
  }
}
