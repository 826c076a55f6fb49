/*
 * Makes a tooling definition the active tooling of an instrument and puts the earlier one back on
 * Undo. The earlier tooling is read once, in the constructor, from the live instrument view model.
 * Do and Undo both go through SetToolingSettings, which waits for the instrument's view model. It
 * throws CommandFailureException when CheckIfToolingUsable rejects the tooling; otherwise it sets
 * the tooling, saves the tooling settings profile and requests a refresh.
 */
using System;
using System.Threading;
using UI.Settings.SettingsModels;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command sets the active tooling on an instrument.
    /// </summary>
    public class SetToolingCommand : CommandBase
    {
        private readonly ToolingDefinition _newTooling;
        private readonly ToolingDefinition _prevTooling;

        public sealed override string Description { get; set; } = CommandStrings.Set_Tooling_for_Selectable_Target;

        public SetToolingCommand(IFacade facade, Instrument instrument, ToolingDefinition newTooling) : base(facade)
        {
            Instrument = instrument;
            _newTooling = newTooling;
            // Captured before Do runs so that Undo can restore it. It is null when the live view
            // model or its current tooling is missing.
            _prevTooling = LiveInstrumentVm?.CurrentTooling?.ToolingDefinition;
        }

        public override Exception CanExecuteException => null;

        public Instrument Instrument { get; }

        private LiveInstrumentViewModel LiveInstrumentVm
        {
            // Resolved afresh on each access. It is null when the toy view model's live instrument
            // is not a LiveInstrumentViewModel.
            get
            {
                var toyVm = Instrument.GetViewModel<IInstrumentToyViewModel>(Facade);
                return toyVm.LiveInstrument as LiveInstrumentViewModel;
            }
        }

        private void SetToolingSettings(ToolingDefinition tooling)
        {
            var instViewModel = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(Instrument);

            //This is to catch probe failures when resetting probes (use ToolingDefinitionBindable, method: CheckIfToolingUsable())
            if (!ToolingDefinitionBindable.CheckIfToolingUsable(instViewModel.LiveInstrumentVM,tooling))
            {
                throw new CommandFailureException(CommandStrings.Tooling_is_not_appropriate_for_current_instrument_configuration_);
            }

            instViewModel.LiveInstrumentVM.SetActiveTooling(tooling);
            OverwriteSettingsProfile<ToolingSettings>.Save();

            Facade.RequestRefresh(instViewModel.LiveInstrumentVM);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // With no live view model, Do reports failure through LastResult and changes nothing,
            // rather than throwing.
            if (LiveInstrumentVm == null)
            {
                //can't save anything for commands because this can't execute.
                LastResult = false;
                return;
            }

            SetToolingSettings(_newTooling);
        }

        public override void Undo()
        {
            // Undo goes through the same usability check as Do, so it can throw too.
            SetToolingSettings(_prevTooling);
        }
    }
}
