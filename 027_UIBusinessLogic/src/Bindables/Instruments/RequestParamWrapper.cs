/*
 * Turns a request parameter into a button that starts a prompt workflow for choosing perimeters or
 * points for the live instrument. On click, a background task fetches the current working action,
 * builds the prompt for the request type and begins it. When the prompt ends, the matching action
 * is looked up again in the instrument's current probing profiles and handed to the owner's update
 * callback, and the parent is notified. The parameter holds no value, so the default, cancel and
 * pending-change members do nothing or report false.
 */
using GARSALIA.Instruments;
using System;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class RequestParamWrapper : ActionParameterWrapper<RequestParam>
    {
        readonly LiveInstrumentViewModel _liveInst;
        readonly Action<InstrumentAction> _updateWrappedActionProfile;
        readonly Func<InstrumentAction, IPromptWorkflow> _promptOnButtonPressed;
        readonly Func<InstrumentAction> _getCurrentWorkingActionProfile;
        ButtonValue _displayProperty;
        public RequestParamWrapper(IFacade facade, RequestParam requestParam, Func<InstrumentAction> getCurWorkingActionProfile, LiveInstrumentViewModel liveInst, Action<InstrumentAction> updateWrappedActionProfile) : base(facade, requestParam)
        {
            _liveInst = liveInst;
            _updateWrappedActionProfile = updateWrappedActionProfile;
            _getCurrentWorkingActionProfile = getCurWorkingActionProfile;
            // The request parameter is bound here, so a later click only has to supply the working
            // action.
            _promptOnButtonPressed = a => GetPromptToSelectScanPoints(requestParam, a);
        }

        private PromptWorkflow GetPromptToSelectScanPoints(RequestParam requestParam, InstrumentAction action)
        {
            // Prompt for the scan points on the model
            PromptWorkflow scanPointsPrompt = null;
            // Each request subtype maps to one prompt step: faces from the model, points sketched
            // in the graphics pane, or selection of perimeters, each with its own prompt text.
            switch (requestParam)
            {
                case RequestScanPerimetersParam _:
                    scanPointsPrompt = new PromptWorkflow(_facade, new SelectFacesForPerimetersAndSendToInstrumentStep(_facade, _liveInst, action), () => PropertyStrings.DefinePerimetersFromCad, null);
                    break;

                case RequestScanPointsParam _:
                    // The sketcher is created on the main graphics pane for the action's type
                    // before the step that uses it.
                    var pbs = PerimeterBoundarySketcher.Create(_facade, _facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane, action.actionType);
                    scanPointsPrompt = new PromptWorkflow(_facade, new SelectPointsForPerimetersForInstrumentStep(_facade, pbs, _liveInst, action), () => PropertyStrings.DefinePerimetersFromPoints, null);
                    break;

                case RequestSelectPerimetersParam _:
                    var step = new SelectPerimetersForInstrumentStep(_facade, _liveInst, action);
                    // The prompt text comes from the step itself rather than from a fixed string.
                    scanPointsPrompt = new PromptWorkflow(_facade, step, () => step.PromptText, null);
                    break;
            }

            // While the prompt runs, every command except DisconnectInstrumentCommand is allowed
            // to run.
            scanPointsPrompt.CanRunCommand = cmd => !(cmd is UI.BusinessLogic.Commands.DisconnectInstrumentCommand);
            return scanPointsPrompt;
        }

        [Refreshable]
        public ButtonValue DisplayProperty
        {
            get
            {
                if (_displayProperty == null)
                {
                    _displayProperty = new ButtonValue(() => null, () => ActionParameter.displayName, DisplayPropertyTooltip.None, HorizontalAlignment.Left);
                    _displayProperty.OnUserClicked = () =>
                    {
                        // The click handler returns at once; fetching the action and starting the
                        // prompt happen on a thread-pool task.
                        Task.Run(() =>
                        {
                            var wrappedAction = _getCurrentWorkingActionProfile();
                            var scanPrompt = _promptOnButtonPressed(wrappedAction);
                            // The end callback is registered before BeginPrompt, so it is in place
                            // before the prompt starts.
                            scanPrompt.DoWhenEnded(() =>
                            {
                                UpdateWrappers(wrappedAction);
                            });
                            _facade.PromptingManager.BeginPrompt(scanPrompt);
                        });
                        return null;
                    };
                }
                return _displayProperty;
            }
        }

        private void UpdateWrappers(InstrumentAction action)
        {
            // The action is found again by name and type in the live instrument's current
            // profiles; First throws InvalidOperationException if no profile matches.
            var newAction = _liveInst.LiveInstrument.CurrentProbingProfiles.acs.First(p => InstrumentAction.NameActionTypeComparer.Equals(p, action));
            _updateWrappedActionProfile(newAction);
            UpdateParent();
        }

        public override object ExposedParameterValue => DisplayProperty;

        public override bool OtherThanDefault => false;
        public override void SetToDefault()
        {
        }

        protected override void Cancel()
        {
        }

        public override bool PendingChanges => false;

        public override bool IsValid => true;
    }

}
