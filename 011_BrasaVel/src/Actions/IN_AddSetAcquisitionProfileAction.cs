/*
 * Adds an action to the active play list that sets an instrument's measurement acquisition
 * profile, then applies the requested mode and profile name to the new action's view model.
 * OnGetCommandFromThis builds the add command from the Instrument input. After the command runs,
 * HarvestResults finds the view model of the new toy and runs the mode and name changes on it one
 * after another. OnSetThisFromCommand goes the other way: it reads a recorded command's new toy
 * and fills AcquisitionMode from the mode selected there.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Actions.PlayActions;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace BrasaVel.Actions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Set Measurement Acquisition Profile.")]
    public class IN_AddSetAcquisitionProfileAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<PlaySetMeasurementProfile, Instrument>, PlaySetMeasurementProfile, Instrument>
    {
        /// <summary>
        /// Base handling runs first so _command is set before its new toy is read. If that toy's
        /// view model is not a PlaySetMeasurementProfileViewModel, AcquisitionMode is left
        /// unchanged. Otherwise the current selection is turned into a name by GetAcquisitionMode,
        /// so a mode outside the instrument action's list is recorded as an empty string.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyWithDataCommand<PlaySetMeasurementProfile, Instrument> cmd)
        {
            base.OnSetThisFromCommand(cmd);
            PlaySetMeasurementProfileViewModel actionVm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetMeasurementProfileViewModel;
            if (actionVm == null)
                return;
            this.AcquisitionMode = this.GetAcquisitionMode(actionVm.AvailableAcquisitionModes.CurrentSelection);
        }

        protected override AddPlayToyWithDataCommand<PlaySetMeasurementProfile, Instrument> OnGetCommandFromThis()
        {
            // The Instrument text is parsed into the Instrument that becomes the data of the new
            // play toy added to the active play list.
            InputValidator.Parse(() => this.Instrument, out Instrument targetInstrument);
            return new AddPlayToyWithDataCommand<PlaySetMeasurementProfile, Instrument>(CurrentFacade, PropertyStrings.Set_Instrument_Acquisition_Profile, CurrentFacade.PlayToysManager.ActivePlayList, targetInstrument, PropertyStrings.Set_Instrument_Acquisition_Profile);
        }

        protected override void HarvestResults()
        {
            // The new toy must pass CommonInit before any settings are applied; a failure ends the
            // action with a Failure-level ScriptCommandException.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            PlaySetMeasurementProfileViewModel actionVm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetMeasurementProfileViewModel;
            if (actionVm == null)
                return;
            // When parsing gives no value, the mode falls back to AcType.notSet, so the mode
            // command always runs.
            InputValidator.Parse<AcType>(() => AcquisitionMode, out Enum ac);
            if (ac == null)
            {
                ac = AcType.notSet;
            }
            // The mode is applied before the name, and each change is run synchronously with
            // RunSync before the next one starts.
            SetViewModelPropertyCommand modeCommand = actionVm.GetSetAcquisitionModesCommand((AcType)ac);
            RunSync(modeCommand);

            // A blank or whitespace ProfileName skips the name command, which leaves the profile
            // name as the view model set it.
            if (!string.IsNullOrWhiteSpace(this.ProfileName))
            {
                SetViewModelPropertyCommand nameCommand = actionVm.GetSetProfileNameCommand(this.ProfileName);
                RunSync(nameCommand);
            }
        }

        public override string Description => $"{Strings.Add} {PropertyStrings.Set_Instrument_Acquisition_Profile} {Strings.Action}";

        public IN_AddSetAcquisitionProfileAction() { }
        /// <summary>
        /// The first six parameters go to the base action's message and display settings. The last
        /// three are stored as text and are parsed only when the command is built or its results
        /// are harvested.
        /// </summary>
        public IN_AddSetAcquisitionProfileAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1, string instrument = "", string acquisitionMode = null, string profileName = "") :
            base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            this.Instrument = instrument;
            this.AcquisitionMode = acquisitionMode;
            this.ProfileName = profileName;
        }

        /// <summary>
        /// Maps a mode to its AcType member name only when
        /// GARSALIA.Instruments.InstrumentAction.AcquisitionModes contains it; any other mode maps
        /// to "".
        /// </summary>
        string GetAcquisitionMode(AcType acquisitionMode)
        {
            if (GARSALIA.Instruments.InstrumentAction.AcquisitionModes.Contains(acquisitionMode))
            {
                return Enum.GetName(typeof(AcType), acquisitionMode);
            }
            return string.Empty;
        }

        [ViewModelToyInput("Target Instrument", typeof(PlaySetMeasurementProfileViewModel), typeof(PlaySetMeasurementProfile), typeof(Instrument), PrescribedChild.Data, null, 6, true, MappedArgument = nameof(AddPlayToyWithDataCommand<PlaySetMeasurementProfile, Instrument>.NewToy))]
        public string Instrument { get; set; }

        [CanBeNull]
        [ViewModelEnumInput("Acquisition Mode", typeof(PlaySetMeasurementProfileViewModel), typeof(AcType), null, 7, true, ExcludeFromValidation = true)]
        public string AcquisitionMode { get; set; }

        /// <summary>
        /// MappedArgument points this input at the view model's
        /// MeasurementProfileName.BuildingValue.
        /// </summary>
        [ViewModelInput("Profile Name", typeof(PlaySetMeasurementProfileViewModel), null, 8, false, "None", MappedArgument = $"{nameof(PlaySetMeasurementProfileViewModel.MeasurementProfileName)}.BuildingValue")]
        public string ProfileName { get; set; }

        /// <summary>
        /// For AcquisitionMode, offers a fixed list of nine AcType names together with the enum
        /// type. Any other property gets (null, null).
        /// </summary>
        [AutoCompleteEnum]
        public static (Type, List<string>) AutoCompleteSource(IFacade currentWorkspace, string propertyName)
        {
            if (propertyName == nameof(AcquisitionMode))
            {
                return (typeof(AcType), new List<string>() { nameof(AcType.notSet), nameof(AcType.Custom), nameof(AcType.ExternalTrigger), nameof(AcType.Result), nameof(AcType.CurrentPosition), nameof(AcType.PopUIwithOkButton), nameof(AcType.WriteToInstrumentUi), nameof(AcType.LevelBubbleSetup), nameof(AcType.LevelData) });
            }
            return (null, null);
        }
    }
}
