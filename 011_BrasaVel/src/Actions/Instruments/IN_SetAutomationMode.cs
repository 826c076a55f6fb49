/*
 * Script command that resolves a named instrument, confirms it is among the facade's connected
 * instruments, and looks up the add-in setting wrapper named for the requested automation state on
 * its live instrument view model. Each failed check throws ScriptCommandException with a message
 * naming the instrument, so a script stops at the first unmet condition. The order of lookups
 * matters: the toy is resolved from its cubby first, its view model is then compared against the
 * connected list, and only after that is the live view model reached through the view model
 * manager.
 */
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Sets instrument automation mode.")]
    public class IN_SetAutomationMode : ScriptingCommand
    {
        public IN_SetAutomationMode() { }

        public IN_SetAutomationMode(string instrument, bool automationModeOn)
        {
            Instrument = instrument;
            AutomationModeOn = automationModeOn;
        }

        [Input("Instrument to set automation mode.", 0, isRequired: true)]
        public string Instrument { get; set; }

        [Input("Automation Mode On", 1, isRequired: true)]
        public bool AutomationModeOn { get; set; }

        protected override async Task RunTask()
        {
            // The as cast yields null both when no cubby matches the name and when the cubby's toy
            // is not an Instrument, so both cases end in the same not-found error.
            var instrument = FindCubby(Instrument)?.GetToy() as Instrument;

            if (instrument == null)
                throw new ScriptCommandException($"Instrument \"{Instrument}\" not found.");

            // Make sure the instrument is connected.  Check for null too to be safe.
            var connectedHudVM = CurrentFacade.InstManager?.ConnectedInstruments;
            // An empty connected list is rejected before the membership test, so the message is
            // the same whether nothing is connected or only other instruments are.
            if (connectedHudVM is null || !connectedHudVM.Any())
                throw new ScriptCommandException($"Instrument \"{Instrument}\" is not connected.  Please connect instrument before setting automation mode.");

            var instrumentVM = instrument.GetViewModel(CurrentFacade);
            if (!connectedHudVM.Contains(instrumentVM))
                throw new ScriptCommandException($"Instrument \"{Instrument}\" is not connected.  Please connect instrument before setting automation mode.");

            var instrumentToyViewModel = CurrentFacade.ViewModelManager.ViewModelForToy(
                instrument) as InstrumentToyViewModel
                ;
            var liveInstrumentVM = instrumentToyViewModel?.LiveInstrumentVM;

            InstrumentSettingsWrapper instrumentSetting = null;
            // The wrapper is matched by exact, case-sensitive name through string.Equals; if
            // AddInSettingsWrappers is null the ?. leaves instrumentSetting null, and the check
            // below throws.
            if (AutomationModeOn)
                instrumentSetting = liveInstrumentVM.AddInSettingsWrappers?.FirstOrDefault(w => w.Name.Equals("Automation Mode ON"));
            else
                instrumentSetting = liveInstrumentVM.AddInSettingsWrappers?.FirstOrDefault(w => w.Name.Equals("Automation Mode OFF"));

            if (instrumentSetting == null)
            {
                if (AutomationModeOn)
                    throw new ScriptCommandException($"Setting 'Automation Mode 'ON' was not found for instrument \"{Instrument}\"");
                else
                    throw new ScriptCommandException($"Setting 'Automation Mode OFF' was not found for instrument \"{Instrument}\"");
            }
        }
    }
}
