/*
 * Holds the settings of a play step that aligns two point clouds using guide points. The alignment
 * is chosen through the SelectedAlignment button. Its click starts a two-step prompt: one step
 * picks the alignment and the next stores it as the toy's data. When played, GetPlay runs a second
 * prompt to collect guide points, blocks until that prompt ends, and then returns an
 * AlignCloudToCloudCommand with the collected points.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Fitting;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayCloudToCloudGuidePointsViewModel")]
    public class PlayCloudToCloudGuidePointsViewModel : PlayToyWithDataViewModel<PlayCloudToCloudGuidePoints, CloudToCloudAlignmentToy>
    {
        private ButtonValue? _selectedAlignment;

        public PlayCloudToCloudGuidePointsViewModel(PlayCloudToCloudGuidePoints toy, IFacade facade) : base(toy, facade)
        {
        }

        protected PlayCloudToCloudGuidePointsViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            // Adds no state of its own; the chosen alignment is the base class's DataToy.
            base.Serialize(s);
        }

        protected override ICommandBase GetPlay()
        {
            // With no alignment chosen, shows an error and cancels the play with
            // OperationCanceledException instead of returning a command.
            if (DataToy == null)
            {
                GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(
                    PropertyStrings.PlaybackError,
                    PropertyStrings.No_Alignment_Selected,
                    PropertyStrings.NoAlignmentError,
                    GarsaliaMessageBox.StartupLocation.DEFAULT_LOCATION);
                throw new System.OperationCanceledException();
            }

            ManualResetEvent waiter = new ManualResetEvent(false);
            // The step fills this list through the getter lambda, and the command below receives
            // the same list.
            List<BestFitPoint> guidePoints = new();
            PromptWorkflow prompt = new PromptWorkflow(Facade, new CloudToCloudGuidePointsStep(Facade, () => DataToy, () => guidePoints), () => Strings.Set_Guide_Points_for_Alignment, null);

            // Signals the waiter however the prompt ends, so WaitOne returns once the workflow
            // finishes.
            prompt.DoWhenEnded(() => waiter.Set());

            Facade.PromptingManager.BeginPrompt(prompt);

            // Waits with no timeout, so the calling thread stays blocked until the prompt ends.
            waiter.WaitOne();

            // Passes the points as collected; if the prompt ended before any were added, the list
            // is empty.
            return new AlignCloudToCloudCommand(Facade, DataToy, guidePoints);
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue SelectedAlignment
        {
            get
            {
                if (_selectedAlignment == null)
                {
                    // The label shows the alignment's name, or the Pick text while none is set.
                    _selectedAlignment = new ButtonValue(() => Strings.Alignment, () => DataToy?.Name ?? Strings.Pick)
                    {
                        OnUserClicked = SelectAlignmentPromptWorkflow,
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _selectedAlignment;
            }
        }

        private ICommandBase? SelectAlignmentPromptWorkflow()
        {
            ToyHolder<CloudToCloudAlignmentToy> holder = new ToyHolder<CloudToCloudAlignmentToy>();
            SelectToyStep<CloudToCloudAlignmentToy> selectAlignmentStep = new SelectToyStep<CloudToCloudAlignmentToy>(Facade, holder, PromptingStrings.Select_Cloud_to_Cloud_Alignment);
            // The lambda reads holder.Toy only when this step runs, after the select step has
            // filled it.
            ExecuteCommandStep updateToyStep = new ExecuteCommandStep(Facade, () => new UpdatePlayToyDataCommand<PlayCloudToCloudGuidePoints, CloudToCloudAlignmentToy>(Facade, Toy, holder.Toy));
            PromptWorkflow workflow = new PromptWorkflow(Facade,
                                                              new List<IPromptStep>() { selectAlignmentStep, updateToyStep },
                                                              () => PromptingStrings.Select_Cloud_to_Cloud_Alignment);
            Facade.PromptingManager.BeginPrompt(workflow);
            // Returns null because the workflow applies the change through its own command step.
            return null;
        }
    }
}
