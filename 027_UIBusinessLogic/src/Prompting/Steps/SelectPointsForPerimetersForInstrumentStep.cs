using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using System.Threading.Tasks;

namespace UI.BusinessLogic.Prompting.Steps
{
    /// <summary>
    /// Point-picking perimeter step tied to a live instrument; picked perimeters become a new scan
    /// instruction on the given action.
    /// </summary>
    public class SelectPointsForPerimetersForInstrumentStep : SelectPointsForPerimetersStepBase
    {
        private readonly LiveInstrumentViewModel _liveInst;
        private readonly InstrumentAction _action;
        private readonly IDisposable _instrumentDisconnectionToken;

        public SelectPointsForPerimetersForInstrumentStep(IFacade facade, 
            PerimeterBoundarySketcher sketcher, LiveInstrumentViewModel liveInst,
            InstrumentAction scanAction)
            : base(facade, sketcher)
        {
            _liveInst = liveInst;
            _action = scanAction;

            // The subscription is disposed in cleanup; without that, copies of this step would
            // keep reacting to instrument events.
            _instrumentDisconnectionToken = GarsaliaLightVmBase.Aggregator.GetEvent<InstrumentConnectedEvent>().
                Subscribe(OnInstrumentConnectedOrDisconnected);
        }

        protected override IPromptStep OnMakeCopy()
        {
            if (IsPatchScan)
            {
                // Since we are only allowing one patch, make a copy of
                // the patch prompt but don't make a copy of the sketcher - 
                // otherwise, the creation of a copy will clear the patch 
                // boundary, then repeat the prompt (which will create an 
                // unwanted patch) forever, because we can't cancel the prompt
                // due to auto-repeating. 
                // The reason we finish the perimeter here, is because 
                // otherwise we still have the sketcher inside the perimeter, and
                // can keep making copies of perimeters (not patches) forever.
                if (_sketcher.InPerimeter)
                {
                    _sketcher.FinishPerimeter();
                }

                return new SelectPointsForPerimetersForInstrumentStep(Facade,
                    _sketcher, _liveInst, _action);
            }

            return new SelectPointsForPerimetersForInstrumentStep(Facade,
                _sketcher, _liveInst, _action);
        }

        private void OnInstrumentConnectedOrDisconnected(InstrumentConnectedPayload payload)
        {
            // Only a disconnect of this step's own instrument cancels the prompt; connects and
            // other instruments are ignored.
            if (payload.InstrumentToyVm == _liveInst.InstToyVM && !payload.Connected)
            {
                Facade.PromptingManager.CancelPrompt();
            }
        }

        protected override void AddPointToSketcher(NVector3 pointToAdd)
        {
            if(IsPatchScan)
            {
                AddPatchPtsToSketcher(pointToAdd);
            }
            else
            {
                base.AddPointToSketcher(pointToAdd);
            }
        }

        private void AddPatchPtsToSketcher(NVector3 pointToAdd)
        {
            // With no patch size on the action a click adds nothing.
            var patchSizeDim = PatchScanActionBuilder.GetPatchSize(_action);
            if (patchSizeDim == null)
            {
                return;
            }

            // The patch size is converted to building length units so it matches the picked
            // point's coordinates.
            var size1I = GARSALIA.Core.UnitOfLength.Convert(patchSizeDim.value, patchSizeDim.UnitsType,
                Facade.Building.Converter.BuildingUnits.LengthUnits);

            // If no patch can be made around the point, the click adds nothing; otherwise every
            // corner is added as a sketched point, so one undo removes them all.
            if(PatchScanActionBuilder.CanCreatePatches(pointToAdd,
                size1I, out var corners))
            {
                // Add pts to sketcher for each corner of the patch
                foreach (var corner in corners)
                {
                    SketchPoint(corner);
                }
            }
        }

        private bool IsPatchScan => _action.actionType == AcType.AcPatchScan;

        protected override async Task DoSomethingWithSelectedPerimeters(List<Perimeter> perimeters)
        {
            if (_liveInst == null)
            {
                return;
            }

            var anyPointsAdded = false;

            // These are read only after the null check above, since both go through the live
            // instrument.
            var instrTrans = _liveInst.InstrumentToy.InstTrans;
            var instUnits = _liveInst.InstUnits;
            if (AddPointsToScanActionHelper.AddNewScanInstruction(_action, perimeters, instrTrans, instUnits))
            {
                anyPointsAdded = true;
            }

            // Save any updates to the profile..
            if (anyPointsAdded)
            {
                _liveInst.LiveInstrument.UpdateProbingProfile(_action);
            }
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();
            _instrumentDisconnectionToken?.Dispose();
        }
    }
}
