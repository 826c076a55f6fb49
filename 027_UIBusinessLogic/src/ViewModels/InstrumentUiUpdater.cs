/*
 * Keeps the live instrument's display in step with the current measurement target. It listens for
 * changes to the controller's target and X-of-N count, and to the current target's ToleranceState.
 * Each change only marks the ChangeListener, which runs SendUpdateToInstrument at a limited rate.
 * That method switches the tolerance subscription when the target instance changes. It then writes
 * the name, X-of-N count and tolerance code, or a clear update when the target has become null.
 * Dispose releases the listener and both subscriptions.
 */
using GARSALIA.Core;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using System.ComponentModel;
using System.Reactive.Linq;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.ViewModels
{
    public class InstrumentUiUpdater : IDisposable
    {
        private readonly IMeasurementController _measurementController;
        private readonly LiveInstrumentInterface _liveInst;
        private readonly IDisposable _listenToFeatureNameAndXOfNCountChanged;
        /// <summary>
        /// This subscription follows whichever target is current and is replaced each time the
        /// target instance changes.
        /// </summary>
        private IDisposable? _listenToToleranceStateChanged;
        /// <summary>
        /// The last target sent, compared by reference to detect a switch.
        /// </summary>
        private IMeasurementTargetViewModel? _mtvm;
        /// <summary>
        /// A single clear update shared by all instances, because it carries no state.
        /// </summary>
        private static readonly ClearTextDisplayUpdate _clearTextDisplayUpdate = new ClearTextDisplayUpdate();
        private readonly ChangeListener _changeListener;

        public InstrumentUiUpdater(IMeasurementController measurementController, LiveInstrumentInterface liveInst)
        {
            _measurementController = measurementController;
            _liveInst = liveInst;
            // These events get fired rapidly when you click on say Move nominals, then go back to the Features panel.
            // Value change handler will queue an update to the instrument, but we limit the update with this change listener.
            _changeListener = new ChangeListener(SendUpdateToInstrument, 200u);
            // Only the two property names accepted by NeedToUpdateInstrumentUI get through.
            _listenToFeatureNameAndXOfNCountChanged = measurementController.ObservePropertyChanged()
                .Where(NeedToUpdateInstrumentUI)
                .Subscribe(_ => { _changeListener.MarkChanged(); });
        }

        private void SendUpdateToInstrument()
        {
            var newMvtm = _measurementController.MeasurementTargetViewModel;
            if (!ReferenceEquals(newMvtm, _mtvm))
            {
                // The old target's subscription is disposed first, so its tolerance changes stop
                // triggering updates.
                _listenToToleranceStateChanged?.Dispose();
                _mtvm = newMvtm;
                if (_mtvm is not null)
                {
                    _listenToToleranceStateChanged = _mtvm.ObservePropertyChanged()
                        .Where(propChangedEvent => propChangedEvent.EventArgs.PropertyName == nameof(IMeasurementTargetViewModel.ToleranceState))
                        .Subscribe(_ => { _changeListener.MarkChanged(); });
                }
            }
            else if (_mtvm is null)
            {
                // The target is still null, so a clear was already sent or nothing was ever shown.
                return; // Clear out nothing
            }
            if (_mtvm is null)
            {
                // This is reached only when the target has just changed to null.
                _liveInst.WriteToInstrumentUI(_clearTextDisplayUpdate);
                return;
            }

            var name = _mtvm.Name.BindableText;
            // The display takes an integer code: in tolerance gives 1, out of tolerance gives 0,
            // and any other state or null gives -1.
            var toleranceState = GetIntForInstUiToleranceState(_mtvm.ToleranceState);
            var xOfF = _measurementController.XofNCount;

            IUiDisplayUpdate update = WriteToInstrumentAction.CreateActionWithParameters(name, xOfF, toleranceState);

            _liveInst.WriteToInstrumentUI(update);
        }

        private static bool NeedToUpdateInstrumentUI(System.Reactive.EventPattern<PropertyChangedEventArgs> propChangedEvent)
        {
            string? propName = propChangedEvent.EventArgs.PropertyName;
            return propName == nameof(IMeasurementController.MeasurementTargetViewModel)
                || propName == nameof(IMeasurementController.XofNCount);
        }

        private static int GetIntForInstUiToleranceState(MeasurementTargetToleranceState? tolState)
        {
            return tolState switch
            {
                MeasurementTargetToleranceState.InTolerance => 1,
                MeasurementTargetToleranceState.OutOfTolerance => 0,
                _ => -1
            };
        }

        public void Dispose()
        {
            _changeListener.Dispose();
            _listenToFeatureNameAndXOfNCountChanged.Dispose();
            // This may be null if no target was ever seen.
            _listenToToleranceStateChanged?.Dispose();
        }
    }
}
