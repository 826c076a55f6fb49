using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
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
    /// Scripting command for Add Export QDAS Action
    /// </summary>
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Export QDAS action.")]
    public class IN_AddExportQDASAction : IN_AddActionBase<AddPlayToyCommand<PlayExportQDAS>, PlayExportQDAS>
    {
        /// <summary>
        /// Override this method to specify how to get the command from instructions on this class instance.
        /// Do not run the command, just create it.
        /// Throw and exception if this object's field values are not all valid.
        /// </summary>
        /// <returns>The command created from this class instance</returns>
        protected override AddPlayToyCommand<PlayExportQDAS> OnGetCommandFromThis()
        {
            // The play list is read at command creation, so the toy lands in whichever list is
            // active at that moment, not when the command later runs.
            return new AddPlayToyCommand<PlayExportQDAS>(CurrentFacade, "Export QDAS", CurrentFacade.PlayToysManager.ActivePlayList, "Export QDAS");
        }

        /// <summary>
        /// Override this method to specify how to harvest the results of running _command, the next time it runs
        /// </summary>
        protected override void HarvestResults()
        {
            // Runs after the add command, so _command.NewToy already exists; a failed common setup
            // aborts the script rather than leaving a half-configured toy.
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure);
            }
            IToyViewModel tmpVm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy);
            // Any other view model type skips every setting below without error, leaving the toy
            // at its defaults.
            if (tmpVm is PlayExportQDASViewModel viewModel)
            {
                // The settings are copied, so edits to tmpSettings do not reach the view model
                // directly; only the commands run below change the toy.
                ExportSettings tmpSettings = new ExportSettings(viewModel.ExportSettings);
                ExportQDASSettings tmpQDASSettings = new ExportQDASSettings(viewModel.ExportQdasSettings);

                // A file name is required only when the user will not be prompted; blank or
                // whitespace-only counts as missing.
                if (string.IsNullOrWhiteSpace(ExportFileName) && !PromptForFileName)
                {
                    throw new ScriptCommandException("No export file name specified.");
                }
                // With prompting on, a blank name leaves the existing output path untouched
                // instead of clearing it.
                if (!string.IsNullOrWhiteSpace(ExportFileName))
                {
                    tmpSettings.OutputFilePath = ExportFileName;
                }

                // SaveBehavior is a script string; parsing turns it into the enum, so an unknown
                // name fails here rather than later.
                InputValidator.Parse<SaveBehaviorOption>(() => SaveBehavior, out Enum saveOpt);
                tmpSettings.Option = (SaveBehaviorOption) saveOpt;
                SetViewModelPropertyCommand setOptionCmd = new SetViewModelPropertyCommand(CurrentFacade, viewModel.ExportSettings.GetPropOrField("Option"), _command.NewToy, vm => viewModel.ExportSettings, tmpSettings.Option);
                RunSync(setOptionCmd);

                // Listed items are copied into the toy's bucket only when not exporting
                // everything; with ExportAllItems true, ExportItems is ignored.
                if (!ExportAllItems)
                {
                    InputValidator.Parse(() => ExportItems, out List<Cubby> tmpItemsToExport);

                    InputBucket tmpBucketToExport = _command.NewToy.GetData();

                    CopyCommand cmd = new CopyCommand(_command.Facade, tmpItemsToExport, tmpBucketToExport);
                    RunSync(cmd);
                }
                else
                {
                    // Only the true case reaches this branch, so the export-everything flag is set
                    // here and never cleared by this action.
                    SetPropertyOrFieldCommand cmd = viewModel.GetSetPromptForExportEverythingCommand(ExportAllItems);
                    RunSync(cmd);
                }

                // Blank part name or description are passed through as given; there is no fallback
                // to the property defaults here.
                tmpQDASSettings.PartName = PartName;
                tmpQDASSettings.PartDescription = PartDescription;

                // Execute the command
                SetViewModelPropertyCommand setVMSettingsCmd = new SetViewModelPropertyCommand(CurrentFacade, viewModel.GetPropOrField("ExportQdasSettings"),
                    _command.NewToy, toyVm => toyVm, tmpQDASSettings);
                // The QDAS settings go through a command on the view model rather than by direct
                // assignment, so the change is applied to the toy like any other edit.
                RunSync(setVMSettingsCmd);

                // Set in both cases, so a toy created with prompting on is switched off when the
                // script says so.
                SetViewModelPropertyCommand setPromptCmd = viewModel.GetSetPromptForFilenameCommand(PromptForFileName);
                RunSync(setPromptCmd);

                // The file name is written only when not prompting; with prompting the user's
                // choice supplies it.
                if (!PromptForFileName)
                {
                    SetViewModelPropertyCommand setFileNameCmd = new SetViewModelPropertyCommand(CurrentFacade, viewModel.ExportSettings.GetPropOrField("OutputFilePath"), _command.NewToy, vm => viewModel.ExportSettings, ExportFileName);
                    RunSync(setFileNameCmd);
                }
            }
        }

        // This is a ctor
        public IN_AddExportQDASAction()
        {

        }

        /// <summary> </summary>
        /// <param name="messageText">The text to display alongside the GUI interrupt.</param>
        /// <param name="skipDisplay">True: An alert pops up in the app, but does not halt the program.  The script should take in information programmatically.</param>
        /// <param name="automaticallyAdvance">Upon running this action, the UI automatically advances rather than wating for the UI to be revealed by the user.</param>
        /// <param name="showMessage">Show the message on the main UI</param>
        /// <param name="enableMessageTimeout"><c>true</c> to enable message timeout</param>
        /// <param name="timeoutDuration">The duration in seconds before the timeout occurs</param>
        /// <param name="exportFileName">The path of the file to export to</param>
        /// <param name="itemsToExport">List of names of items to export</param>
        /// <param name="exportAll">True to export all project items, false to export just those listed.</param>
        /// <param name="saveBehavior">Defines behavior if a same-named file is encountered during export</param>
        /// <param name="partName">Name of the parts in created QDAS file</param>
        /// <param name="partDescription">Description of the parts in created QDAS file</param>
        /// <param name="promptForFileName">When <c>true</c>, prompts the user for a QDAS file name before saving data to the file</param>
        public IN_AddExportQDASAction(string messageText = "", bool skipDisplay = false,
            bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false,
            double timeoutDuration = 1, string exportFileName = "", List<string> itemsToExport = null, bool exportAll = false, string saveBehavior = nameof(SaveBehaviorOption.DateAndTimePrefix), string partName = "", string partDescription = "", bool promptForFileName = true) : base(
            messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            // Defaults differ from the property initialisers: this constructor defaults to
            // DateAndTimePrefix, while the parameterless one leaves Overwrite.
            ExportFileName = exportFileName;
            // A null list becomes empty so later AddRange and parsing never see null.
            ExportItems = itemsToExport ?? new List<string>();
            ExportAllItems = exportAll;
            SaveBehavior = saveBehavior;
            PartName = partName;
            PartDescription = partDescription;
            PromptForFileName = promptForFileName;
        }

        /// <summary>
        /// Input. The path to export file when creating a new QDAS File.
        /// </summary>
        [ViewModelInput("Export path.", typeof(PlayExportQDASViewModel), null, 6, false, "None", MappedArgument = "ExportSettings.OutputFilePath")]
        public string ExportFileName { get; set; }

        /// <summary>
        /// Input. A list of the names of each explicit Cubby whose Toy is the PlayExportToy we will export to a QDAS File.
        /// </summary>
        [CanBeNull]
        [ViewModelSingleBucketInput("Items to export", typeof(PlayExportQDASViewModel), null, 7, false, "None", ExcludeFromValidation = true)]
        public List<string> ExportItems { get; set; } = new List<string>();

        /// <summary>
        /// Input. True if exporting entire project to the file.
        /// </summary>
        [ViewModelInput("Export all items in project?", typeof(PlayExportQDASViewModel), null, 8, false, "False", MappedArgument = "ExportEverythingDisplay.BuildingValue")]
        public bool ExportAllItems { get; set; }

        /// <summary>
        /// Input. The Save Behavior. It is a <see cref="SaveBehaviorOption"/>, exchanged for a string for scripts.
        /// </summary>
        [ViewModelEnumInput("Export all items in project?", typeof(PlayExportQDASViewModel), typeof(SaveBehaviorOption), null, 9, false, "Overwrite", MappedArgument = "OutputOption.CurrentSelection")]
        public string SaveBehavior { get; set; } = (SaveBehaviorOption.Overwrite).ToString();

        /// <summary>
        /// Input. String that contains the part name for each Part that is created.
        /// </summary>
        [ViewModelInput("Part Name", typeof(PlayExportQDASViewModel), null, 10, false, "None", MappedArgument = "ExportQdasSettings.PartName")]
        public string PartName { get; set; } = "Part Name";
        
        /// <summary>
        /// Input. String that contains the part description for each Part that is created.
        /// </summary>
        [ViewModelInput("Part Description", typeof(PlayExportQDASViewModel), null, 11, false, "None", MappedArgument = "ExportQdasSettings.PartDescription")]
        public string PartDescription { get; set; } = "Part Description";

        /// <summary>
        /// Input. True to prompt for the file name. False to not prompt for the file name.
        /// </summary>
        [ViewModelInput("Prompt for QDAS name?", typeof(PlayExportQDASViewModel), null, 12, false, "False", MappedArgument = "PromptForFilename.BuildingValue")]
        public bool PromptForFileName { get; set; } = true;

        /// <summary>
        /// Returns a message describing what the command will do
        /// </summary>
        public override string Description => $"{Strings.Add} {PropertyStrings.Export_QDAS} {Strings.Action}";

        /// <inheritdoc />
        protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayExportQDAS> cmd)
        {
            // Names are appended to whatever ExportItems already holds, so reading back into a
            // reused instance can produce duplicates.
            base.OnSetThisFromCommand(cmd);
            // AvailableExportItems
            List<string> tmpResult = cmd.NewToy.GetData().GetChildren().Select(c => c.GetToy().Name).ToList();
            // Only direct children of the toy's bucket are listed, by toy name.
            if (tmpResult.Any())
            {
                ExportItems.AddRange(tmpResult);
            }
        }

        /// <summary>
        /// This method is used to get autocompletion strings
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="facade">The facade</param>
        /// <returns></returns>
        [AutoCompleteEnum]
        public static (Type enumType, List<string> extraCompletions) AutoCompleteSource(IFacade facade, string propertyName)
        {
            // Only SaveBehavior gets enum completions; every other property returns no source.
            if (propertyName == nameof(SaveBehavior))
            {
                return (typeof(SaveBehaviorOption), null);
            }
            return (null, null);
        }


    }
}
