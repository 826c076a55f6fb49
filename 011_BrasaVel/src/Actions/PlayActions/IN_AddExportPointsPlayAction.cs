using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys.Export;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// The add export points play action class.
    /// </summary>
    [Category("Play Actions")]
    [ExposeToScripting(Description = $"Add Export Points action.")]
    public class IN_AddExportPointsPlayAction : IN_AddActionBase<AddPlayToyCommand<PlayExportPoints>, PlayExportPoints>
    {
        /// <summary>
        /// Gets or sets the items to export.
        /// </summary>
        [ViewModelSingleBucketInput("Items to export", typeof(PlayExportPointsViewModel), null, 7, false, "None", null, -1, false, "", ExcludeFromValidation = true)]
        [CanBeNull]
        public List<string> ExportItems
        {
            get;
            set;
        } = [];
        /// <summary>
        /// Gets or sets the save behavior.
        /// </summary>
        [ViewModelEnumInput("Export all items in project?", typeof(PlayExportPointsViewModel), typeof(SaveBehaviorOption), null, 9, false, "Overwrite", null, -1, false, "", MappedArgument = "OutputOption.CurrentSelection")]
        public string SaveBehavior
        {
            get;
            set;
        } = Enum.GetName(typeof(SaveBehaviorOption), SaveBehaviorOption.Overwrite);
        /// <summary>
        /// Gets or sets the file path to export to.
        /// </summary>
        [ViewModelInput("Export path.", typeof(PlayExportPointsViewModel), null, 6, false, "None", null, -1, false, "", MappedArgument = "ExportSettings.OutputFilePath")]
        public string ExportFileName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether[export all items]
        /// </summary>
        [ViewModelInput("Export all items in project?", typeof(PlayExportPointsViewModel), null, 8, false, "False", null, -1, false, "", MappedArgument = "ExportEverythingDisplay.BuildingValue")]
        public bool ExportAllItems
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export direction]
        /// </summary>
        [ViewModelInput("Export Direction?", typeof(PlayExportPointsViewModel), null, 10, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ExportDirection")]
        public bool ExportDirection
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export intensities]
        /// </summary>
        [ViewModelInput("Export Intensities?", typeof(PlayExportPointsViewModel), null, 11, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ExportIntensities")]
        public bool ExportIntensities
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export quality]
        /// </summary>
        [ViewModelInput("Export Qualities?", typeof(PlayExportPointsViewModel), null, 12, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ExportQualities")]
        public bool ExportQualities
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export boundaries]
        /// </summary>
        [ViewModelInput("Export Boundaries?", typeof(PlayExportPointsViewModel), null, 13, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ExportBoundaries")]
        public bool ExportBoundaries
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [export errors]
        /// </summary>
        [ViewModelInput("Export Errors?", typeof(PlayExportPointsViewModel), null, 14, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ExportErrors")]
        public bool ExportErrors
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [reverse direction]
        /// </summary>
        [ViewModelInput("Reverse Direction?", typeof(PlayExportPointsViewModel), null, 15, false, "False", null, -1, false, "", MappedArgument = "ExportPointsToCsvSettings.ReverseDirection")]
        public bool ReverseDirection
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [Show Dialog] or Sets File name
        /// </summary>
        [ViewModelInput("Prompt for file name?", typeof(PlayExportPointsViewModel), null, 16, false, "False", null, -1, false, "", MappedArgument = "PromptForFilename.BuildingValue")]
        public bool PromptForFileName
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddExportPointsPlayAction"/> class.
        /// </summary>
        public IN_AddExportPointsPlayAction()
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="IN_AddExportPointsPlayAction" /> class.
		/// </summary>
		/// <param name="messageText">The message text.</param>
		/// <param name="skipDisplay">if set to <c>true</c> [skip display].</param>
		/// <param name="automaticallyAdvance">if set to <c>true</c> [automatically advance].</param>
		/// <param name="showMessage">if set to <c>true</c> [show message].</param>
		/// <param name="enableMessageTimeout">if set to <c>true</c> [enable message timeout].</param>
		/// <param name="timeoutDuration">Duration of the timeout.</param>
		/// <param name="exportFileName">Name of the export file.</param>
		/// <param name="itemsToExport">The items to export.</param>
		/// <param name="exportAll">if set to <c>true</c> [export all].</param>
		/// <param name="saveBehavior">The save behavior.</param>
		/// <param name="exportDirection">if set to <c>true</c> [export direction].</param>
		/// <param name="exportIntensities">if set to <c>true</c> [export intensities].</param>
		/// <param name="exportQualities">if set to <c>true</c> [export qualities].</param>
		/// <param name="exportBoundaries">if set to <c>true</c> [export boundaries].</param>
		/// <param name="exportErrors">if set to <c>true</c> [export errors].</param>
		/// <param name="reverseDirection">if set to <c>true</c> [reverse direction].</param>
		/// <param name="promptForFileName">if set to <c>true</c> [prompt for file name].</param>
		public IN_AddExportPointsPlayAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false,
			bool enableMessageTimeout = false, double timeoutDuration = 1.0, string exportFileName = "", List<string> itemsToExport = default,
			bool exportAll = false, string saveBehavior = "DateAndTimePrefix",
			bool exportDirection = false, bool exportIntensities = false, bool exportQualities = false,
			bool exportBoundaries = false, bool exportErrors = false, bool reverseDirection = false,
			bool promptForFileName = true) :
			base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
		{
			ExportFileName = exportFileName;
			ExportItems = itemsToExport ?? [];
			ExportAllItems = exportAll;
			SaveBehavior = saveBehavior;
			ExportDirection = exportDirection;
			ExportIntensities = exportIntensities;
			ExportQualities = exportQualities;
			ExportBoundaries = exportBoundaries;
			ExportErrors = exportErrors;
			ReverseDirection = reverseDirection;
			PromptForFileName = promptForFileName;
		}

		/// <summary>
		/// Harvests the results.
		/// </summary>
		/// <exception cref="BrasaVel.Actions.Base.ScriptCommandException">
		/// </exception>
		protected override void HarvestResults()
        {
            //Initialize output parameters of functional call (functional return value)
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Any view model other than PlayExportPointsViewModel skips every later step without
            // an error.
            var viewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy);

            if (viewModel is PlayExportPointsViewModel ptsVm)
            {
                // Both settings objects are copied from the view model so values this action does
                // not set are carried over when they are written back.
                var ptsSettings = new ExportPointsToCsvSettings(ptsVm.ExportPointsToCsvSettings);
                var settings = new ExportSettings(ptsVm.ExportSettings);
                // A blank or whitespace-only name is accepted only when the user will be prompted
                // for one.
                if (string.IsNullOrWhiteSpace(ExportFileName) && !PromptForFileName)
                {
                    // We have neither an output file name nor are we prompting. Fatal error.
                    throw new ScriptCommandException("No export file name specified.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                // When prompting without a name, the path already held in the copied settings is
                // left as is.
                if (!string.IsNullOrWhiteSpace(ExportFileName))
				{
					// We have an input name to set already. Do it:
					settings.OutputFilePath = ExportFileName;
				}

                // SaveBehavior has to be a SaveBehaviorOption name; the constructor default
                // "DateAndTimePrefix" differs from the property initializer
                // "OverwriteWithoutPrompt".
                InputValidator.Parse<SaveBehaviorOption>(() => SaveBehavior, out Enum saveBehavior);
                // settings receives the path and save option and is written back after setCommand
                // below; commandSetName also sets the path when prompting is off.
                settings.Option = (SaveBehaviorOption)saveBehavior;

                // Either the named items are copied into the toy's bucket, or export-everything is
                // turned on and ExportItems is not used.
                if (!ExportAllItems)
                {
                    // Each string in ExportItems has to resolve to an existing item for the copy
                    // to include it.
                    InputValidator.Parse(() => ExportItems, out List<Cubby> exportItemsList);

                    var bucket = _command.NewToy.GetData();
                    var copyCmd = new CopyCommand(_command.Facade, exportItemsList, bucket, false);
                    RunSync(copyCmd);
                }
                else
                {
                    var viewModelSetCmd = ptsVm.GetSetPromptForExportEverythingCommand(ExportAllItems);
                    RunSync(viewModelSetCmd);
                }

                // These six flags always overwrite the copied values, so each one set to false
                // also clears it on the toy.
                ptsSettings.ExportDirection = ExportDirection;
                ptsSettings.ExportIntensities = ExportIntensities;
                ptsSettings.ExportQualities = ExportQualities;
                ptsSettings.ExportBoundaries = ExportBoundaries;
                ptsSettings.ExportErrors = ExportErrors;
                ptsSettings.ReverseDirection = ReverseDirection;


                // The point options are applied through a command, before the prompt flag is set.
                var setCommand = new SetViewModelPropertyCommand(CurrentFacade,
                    ptsVm.GetPropOrField(nameof(PlayExportPointsViewModel.ExportPointsToCsvSettings)),
                    _command.NewToy, toyVm => toyVm, ptsSettings);

                RunSync(setCommand);

                var setExportSettingsCmd = new SetViewModelPropertyCommand(CurrentFacade,
                    ptsVm.GetPropOrField(nameof(PlayExportPointsViewModel.ExportSettings)),
                    _command.NewToy, toyVm => toyVm, settings);
                RunSync(setExportSettingsCmd);

                //handle dialog/no-dialog scenario
                var showDialogCmd = ptsVm.GetSetPromptForFilenameCommand(PromptForFileName);
                RunSync(showDialogCmd);

                // Without a prompt, the file name is written straight to the view model's
                // ExportSettings; an empty name cannot reach here because it was rejected above.
                if (!PromptForFileName)
                {
                    var commandSetName = new SetViewModelPropertyCommand(CurrentFacade,
                        ptsVm.ExportSettings.GetPropOrField(nameof(ExportSettings.OutputFilePath)),
                        _command.NewToy, toyVm => ptsVm.ExportSettings, ExportFileName);
                    RunSync(commandSetName);
                }
            }
        }

        /// <summary>
        /// Gets the command from this.
        /// </summary>
        /// <returns></returns>
        protected override AddPlayToyCommand<PlayExportPoints> OnGetCommandFromThis() =>
            new(CurrentFacade, "Export Points", CurrentFacade.PlayToysManager.ActivePlayList, "Export Points");
        /// <summary>
        /// Gets an action description
        /// </summary>
        public override string Description => $"{Strings.Add} {PropertyStrings.ExportToCsv} {Strings.Action}";

        /// <summary>
        /// The on set this from command.
        /// </summary>
        /// <param name="cmd">
        /// The cmd.
        /// </param>
        protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayExportPoints> cmd)
        {
            base.OnSetThisFromCommand(cmd);

            // Bucket item names are appended to the existing list, so repeated calls add
            // duplicates.
            List<string> exportList = cmd.NewToy.GetData().GetChildren().Select(c => c.GetToy().Name).ToList();
            if (exportList.Any())
            {
                ExportItems.AddRange(exportList);
            }
        }

        /// <summary>
        /// Provides list of auto-complete enum properties.
        /// </summary>
        [AutoCompleteEnum]
        public static (Type, List<string>) AutoCompleteSource(IFacade a, string propertyName)
        {
            // Auto-completion is offered only for SaveBehavior; every other property returns
            // (null, null).
            if (propertyName == nameof(SaveBehavior))
            {
                return (typeof(SaveBehaviorOption), default);
            }

            return (default, default);
        }
    }

    /// <summary>
    /// Command hidden from the UI so it has no user interface. Only useful for scripting.
    /// </summary>
    [ExposeToScripting(Description = $"Add Export to Points action.", HideFromUI = true)]
    public class IN_AddInputsToExportPointsPlayToyCommand : ScriptingCommandWithFacade<UI.BusinessLogic.Commands.AddInputsToNewPlayExportPointsToyCommand>
    {
        /// <summary>
        /// Pairs the hidden scripting command with a fresh points export action used as its setter.
        /// </summary>
        public override UI.Interfaces.Commands.IScriptingCommand MappedSetCommand { get; set; } = new IN_AddExportPointsPlayAction();
    }
}
