/*
 * Provides the shared workflow for alignment user actions: each subclass supplies a factory for
 * its alignment behaviour and its own input steps, and OnExecute places them between common steps.
 * The order is: add the alignment, show its properties, subclass inputs, select an instrument, set
 * it active, then set a measurement target. Subclasses may override which input bucket becomes the
 * target and the flag passed with it; by default there is no bucket and the flag is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.Localization;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public abstract class AlignmentUserActionBase: SubscribingUserAction
  {
    protected Func<AlignmentBehavior> CreateNewAlignmentBehavior { get; }
    protected abstract void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps);
    protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;
    protected AlignmentUserActionBase(IFacade facade, Func<AlignmentBehavior> alignBehavior) : base(facade)
    {
      CreateNewAlignmentBehavior = alignBehavior;
    }
    protected override async Task OnExecute()
    {
      var holder = new ToyHolder<Instrument>();
      var alignmentHolder = new AlignmentHolder(CreateNewAlignmentBehavior, holder);
      var steps = new List<IPromptStep>
      {
        new AddAlignmentStep(Facade, alignmentHolder)
      };
      steps.Add(new ShowToyPropertiesStep(Facade, () => alignmentHolder.Alignment.YieldList<Alignment>()));
      // Subclass steps are inserted after the properties step and before instrument selection.
      GetAlignmentInputs(alignmentHolder, ref steps);
      steps.AddRange(new List<IPromptStep>
      {
         new SelectInstrumentForAlignmentStep(Facade, alignmentHolder),
         new SetAlignmentActiveStep(Facade, () => alignmentHolder.Alignment)
      });
      // The target bucket and the instrument are read through lambdas when the step runs; a null
      // instrument list yields null.
      steps.Add(new SetFirstInvalidInputAsMeasurementTarget(Facade, ()=>SetOptionalMeasurementTarget(alignmentHolder), ()=> {var instruments = alignmentHolder.Alignment.GetInstruments(); return instruments == null ? null: instruments.FirstOrDefault();}, SetMeasurementTargetIfNotInvalid));
      Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle) { LogSingleCommandToScriptRecorder = typeof(AddAlignmentCommand) });
    }
    protected virtual Func<AlignmentHolder, InputBucket> SetOptionalMeasurementTarget => alignmentHolder => null;
    protected virtual bool SetMeasurementTargetIfNotInvalid => false;
  }
}
