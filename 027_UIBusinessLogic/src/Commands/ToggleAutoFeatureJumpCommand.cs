/*
 * Flips whether automatic feature jump is enabled on an instrument's measurement controller. Undo
 * calls Do again, because flipping twice restores the first state. When no view model exists for
 * the instrument, Do sets LastResult to false and changes nothing.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ToggleAutoFeatureJumpCommand : CommandBase
    {
        private readonly Instrument _instrument;

        public override string Description
        {
            get => CommandStrings.ToggleAutomaticFeatureJump;
            set { }
        }

        public override Exception CanExecuteException => null;

        public ToggleAutoFeatureJumpCommand(IFacade facade, Instrument instrument) : base(facade)
        {
            _instrument = instrument;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var instrumentVm = (InstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(_instrument);
            if (instrumentVm == null)
            {
                LastResult = false;
                return;
            }

            instrumentVm.MeasurementController.AutoFeatureJumpEnabled = !instrumentVm.MeasurementController.AutoFeatureJumpEnabled;
            // The flag is changed on the measurement controller, so the live view model's bindable
            // has to be refreshed separately to show the new value.
            instrumentVm.LiveInstrumentVM.AutoFeatureJumpEnabled.ProcessorRefresh();   //tell UI to refresh
        }

        public override void Undo()
        {
            Do(new System.Threading.CancellationToken());
        }
    }
}
