/*
 * Script command that stops the measurement running on the primary HUD instrument, after checking
 * that the instrument named by the script is that same instrument. It fails with a script error in
 * three cases: when there is no live instrument view model, when the name matches no cubby, or
 * when the named toy differs from the live one.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Stops measurement in progress.")]
    public class IN_StopMeasurement : ScriptingCommand
    {
        public IN_StopMeasurement() { }

        public IN_StopMeasurement(string instrument)
        {
            Instrument = instrument;
        }

        [Input("Instrument currently performing measurement.", 0, isRequired: false)]
        public string Instrument { get; set; }

        protected override async Task RunTask()
        {
            // The live view model is found from the primary HUD model before the name is looked
            // up. With no HUD model, the error is therefore about stopping the measurement, not
            // about finding the instrument.
            var context = CurrentFacade.ViewModelManager.ViewModelForToy(
                CurrentFacade.InstManager.PrimaryHudModel?.Toy);
            var instrumentVm = context as InstrumentToyViewModel;
            var liveInstrumentVm = instrumentVm?.LiveInstrumentVM;

            if (liveInstrumentVm is null)
            {
                throw new ScriptCommandException($"Instrument \"{Instrument}\" measurement cannot be stopped.  Check instrument name and measurement status.");
            }

            var instrument = FindCubby(Instrument)?.GetToy();
            if (instrument is null)
            {
                throw new ScriptCommandException($"Instrument \"{Instrument}\" cannot be found.");
            }

            // The named toy is compared with the live view model's InstrumentToy, and
            // StopMeasurement is reached only when they are equal.
            if (liveInstrumentVm.InstrumentToy != instrument)
            {
                throw new ScriptCommandException($"Instrument \"{Instrument}\" is not the connected instrument.");
            }

            // Stop measurement.
            liveInstrumentVm.LiveInstrument.StopMeasurement();
        }
    }
}
