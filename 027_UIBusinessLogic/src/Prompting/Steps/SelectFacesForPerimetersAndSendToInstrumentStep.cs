/*
 * Prompt step that lets the user pick several CAD faces and turns each new perimeter into a scan
 * instruction on the given instrument action, then sends the updated probing profile to the live
 * instrument. It subscribes to instrument connection events in its constructor. It cancels the
 * prompt when its own instrument disconnects, and disposes that subscription during cleanup.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectFacesForPerimetersAndSendToInstrumentStep : SelectFacesForPerimetersStepBase
{
    private readonly LiveInstrumentViewModel _liveInst;
    private readonly InstrumentAction _action;
    private readonly IDisposable _instrumentDisconnectionToken;
    public SelectFacesForPerimetersAndSendToInstrumentStep(IFacade facade, LiveInstrumentViewModel liveInst, InstrumentAction scanAction) : base(facade,
        () => PromptingStrings.SelectFacesForPerimetersPrompt)
    {
        _liveInst = liveInst;
        _action = scanAction;

        _instrumentDisconnectionToken = GarsaliaLightVmBase.Aggregator.GetEvent<InstrumentConnectedEvent>().Subscribe(OnInstrumentConnectedOrDisconnected);
    }
    private void OnInstrumentConnectedOrDisconnected(InstrumentConnectedPayload payload)
    {
        // Matches by reference on the instrument toy view model, so events for other instruments
        // and connection events are ignored.
        if (ReferenceEquals(payload.InstrumentToyVm, _liveInst.InstToyVM) && !payload.Connected)
        {
            Facade.PromptingManager.CancelPrompt();
        }
    }

    protected override IPromptStep OnMakeCopy()
    {
        // The copy makes its own event subscription in its constructor.
        return new SelectFacesForPerimetersAndSendToInstrumentStep(Facade, _liveInst, _action);
    }

    public override bool AllowMultipleSelection => true;

    protected override void DoSomethingWithNewPerimeter(Perimeter perimeter)
    {
        var transform = _liveInst.InstrumentToy.InstTrans;
        // The perimeter is wrapped in a one-item list and mapped with the instrument's transform
        // and units; the profile is pushed only when the helper returns true.
        if (AddPointsToScanActionHelper.AddNewScanInstruction(_action, perimeter.YieldList<Perimeter>(), transform, _liveInst.InstUnits))
        {
            _liveInst.LiveInstrument.UpdateProbingProfile(_action);
        }  
    }

    protected override void OnCleanup()
    {
        base.OnCleanup();
        // Disposing the token ends the subscription, so after cleanup this step no longer cancels
        // prompts on disconnection.
        _instrumentDisconnectionToken.Dispose();
    }
}
