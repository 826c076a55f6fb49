/*
 * Wraps a button-type action parameter as a clickable UI button. A click marks the button pressed
 * inside the action returned by the getter. It then hands that action to the primary HUD's live
 * instrument on a background task. The action the instrument returns goes back through the update
 * callback, and then the parent is notified. A button holds no editable value, so it never counts
 * as changed, non-default or invalid.
 */
using System;
using System.Threading.Tasks;
using GARSALIA.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Instruments.ActionParameters
{
    public class ActionParamButtonWrapper : ActionParameterWrapper<ActionParamButton>
    {
        public ActionParamButtonWrapper(IFacade facade, ActionParamButton actionParamButton, 
            Func<InstrumentAction> getCurWorkingActionProfile,
            Action<InstrumentAction> updateWrappedActionProfile) : base(facade, actionParamButton)
        {
            _updateWrappedActionProfile = updateWrappedActionProfile;
            _getCurrentWorkingActionProfile = getCurWorkingActionProfile;
        }

        private ButtonValue _displayProperty;

        [Refreshable]
        public ButtonValue DisplayProperty => _displayProperty ?? (
            _displayProperty = new ButtonValue(() => null, () => Label, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    var workingAction = _getCurrentWorkingActionProfile.Invoke();
                    // The pressed flag is set on the parameter found by name in the getter's
                    // action, not on the wrapped ActionParameter.
                    var curBtn = (workingAction.GetParameterByName(ActionParameter.name) as ActionParamButton);
                    curBtn.bIsPressed = true;
                    // The press, the update callback and UpdateParent all run on a thread-pool
                    // thread, not on the thread that handled the click.
                    Task.Run(() =>
                    {
                        _facade.InstManager.PrimaryHudModel.LiveInstrument.InstrumentActionButtonPress(workingAction, out InstrumentAction ac);
                        _updateWrappedActionProfile.Invoke(ac);
                        UpdateParent.Invoke();
                    });
                    // Returning null means the click yields no follow-up command.
                    return null;
                },
            });

        public override object ExposedParameterValue => DisplayProperty;
        /// <summary>
        /// There is no value to reset or roll back, so SetToDefault and Cancel do nothing.
        /// </summary>
        public override bool OtherThanDefault => false;
        public override void SetToDefault()
        {
        }

        protected override void Cancel()
        {
        }

        public override bool PendingChanges => false;

        public override bool IsValid => true;
        private readonly Action<InstrumentAction> _updateWrappedActionProfile;
        private readonly Func<InstrumentAction> _getCurrentWorkingActionProfile;
    }
}
