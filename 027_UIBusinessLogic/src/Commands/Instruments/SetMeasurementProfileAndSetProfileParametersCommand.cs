/*
 * Switches an instrument to the acquisition profile of a given action type, then applies the
 * parameters of a named preset for that type, with undo. Do checks the inputs and finds the
 * instrument's live view model, the matching acquisition profile and the preset stored for the
 * instrument model. It then runs a SetAquisitionProfileCommand and verifies, after the switch and
 * after the preset, that the current profile holds the expected action. Undo restores the saved
 * parameters and then undoes the profile switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class SetMeasurementProfileAndSetProfileParametersCommand : CommandBase
    {
        private readonly AcType _acType;
        private readonly string _profileName;
        private readonly Instrument _instrument;
        private InstrumentAction _prevInstAction;
        private SetAquisitionProfileCommand _setAcqMode;

        public override Exception CanExecuteException
        {
            get => null;
        }

        public SetMeasurementProfileAndSetProfileParametersCommand(IFacade facade, Instrument instrument, AcType acType, string profileName) : base(facade)
        {
            _instrument = instrument;
            _acType = acType;
            _profileName = profileName;
        }

        /// <summary>
        /// This property has no default value, so it stays null unless a caller sets it.
        /// </summary>
        public override string Description { get; set; }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (_acType == AcType.None || string.IsNullOrWhiteSpace(_profileName))
            {
                throw new CommandFailureException(CommandStrings.No_Preset_Available);
            }

            // Blocks until the instrument has a view model. A view model of another type makes the
            // cast throw, while a null result is caught by the check below.
            var instToyVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument);

            if (instToyVM?.LiveInstrumentVM == null)
            {
                throw new CommandFailureException(Localization.Strings.No_Instrument);
            }

            var newActionVM = instToyVM.LiveInstrumentVM.MyAcqProfiles.FirstOrDefault(p => p.InstActionType == _acType);

            if (newActionVM == null)
            {
                throw new CommandFailureException(string.Format(CommandStrings.__0__does_not_have__1__mode_, instToyVM.Name.BindableText, _acType));
            }
            
            List<InstrumentActionPreset> actionsForModel = null;
            // A missing model entry leaves the list null, which yields a null preset and the same
            // failure as a missing name.
            InstrumentConfigurationProfileSettings.Instance.InstrumentActionPresets.TryGetValue(instToyVM.InstrumentModelId, out actionsForModel);
            var preset = actionsForModel != null ? actionsForModel.FirstOrDefault(preset => preset.Name == _profileName && preset.InstrumentAction.actionType == _acType) : null;

            if (preset == null)
            {
                throw new CommandFailureException(string.Format(CommandStrings.No_preset_with_desired_name__0_, _profileName));
            }

            // Copied before the switch so Undo can restore the parameters this profile held before
            // the preset was applied.
            _prevInstAction = newActionVM.InstrumentAction.MakeCopy();
            // Run directly rather than nested, and kept in a field so Undo can reverse it
            // explicitly.
            _setAcqMode = new SetAquisitionProfileCommand(Facade, _instrument, newActionVM);
            _setAcqMode.Do(cancelToken);

            if (!instToyVM.LiveInstrumentVM.CurrentProfile.InstrumentAction.Equals(newActionVM.InstrumentAction))
            {
                throw new CommandFailureException(CommandStrings.Measurement_profile_not_set);
            }

            instToyVM.LiveInstrumentVM.SetCurrentActionParameters(preset.InstrumentAction);

            if (!instToyVM.LiveInstrumentVM.CurrentProfile.InstrumentAction.Equals(preset.InstrumentAction))
            {
                throw new CommandFailureException(CommandStrings.Measurement_profile_not_set);
            }
        }

        public override void Undo()
        {
            var instToyVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument);

            // Waits for pending instrument changes before writing the saved parameters; the
            // profile switch is undone only after that.
            instToyVM.LiveInstrumentVM.WaitForInstrumentChanges();
            instToyVM.LiveInstrumentVM.SetCurrentActionParameters(_prevInstAction);
            _setAcqMode.Undo();
        }
    }
}
