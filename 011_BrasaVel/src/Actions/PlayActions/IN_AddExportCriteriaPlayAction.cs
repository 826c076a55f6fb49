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
    /// The add export criteria play action class.
    /// </summary>
    [Category("Play Actions")]
    [ExposeToScripting(Description = $"Add Export Criteria action.")]
    public class IN_AddExportCriteriaPlayAction : IN_AddActionBase<AddPlayToyCommand<PlayExportCriteria>, PlayExportCriteria>
    {
        /// <summary>
        /// Gets or sets the items to export.
        /// </summary>
        [ViewModelSingleBucketInput("Items to export", typeof(PlayExportCriteriaViewModel), null, 7, false, "None", null, -1, false, "", ExcludeFromValidation = true)]
        [CanBeNull]
        public List<string> ExportItems
        {
            get;
            set;
        } = new List<string>();
        /// <summary>
        /// Gets or sets the save behavior.
        /// </summary>
        [ViewModelEnumInput("Export all items in project?", typeof(PlayExportCriteriaViewModel), typeof(SaveBehaviorOption), null, 9, false, "Overwrite", null, -1, false, "", MappedArgument = "OutputOption.CurrentSelection")]
        public string SaveBehavior
        {
            get;
            set;
        } = Enum.GetName(typeof(SaveBehaviorOption), SaveBehaviorOption.Overwrite);
        /// <summary>
        /// Gets or sets the file path to export to.
        /// </summary>
        [ViewModelInput("Export path.", typeof(PlayExportCriteriaViewModel), null, 6, false, "None", null, -1, false, "", MappedArgument = "ExportSettings.OutputFilePath")]
        public string ExportFileName
        {
            get;
            set;
        }
		/// <summary>
		/// Gets or sets a value indicating whether[export all items]
		/// </summary>
		[ViewModelInput("Export all items in project?", typeof(PlayExportCriteriaViewModel), null, 8, false, "False", null, -1, false, "", MappedArgument = "ExportEverythingDisplay.BuildingValue")]
		public bool ExportAllItems
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether [Show Dialog] or Sets File name
		/// </summary>
		[ViewModelInput("Prompt for file name?", typeof(PlayExportCriteriaViewModel), null, 10, false, "False", null, -1, false, "", MappedArgument = "PromptForFilename.BuildingValue")]
		public bool PromptForFileName
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="IN_AddExportCriteriaPlayAction"/> class.
		/// </summary>
		public IN_AddExportCriteriaPlayAction()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IN_AddExportCriteriaPlayAction" /> class.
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
		/// <param name="promptForFileName">if set to <c>true</c> [prompt for file name].</param>
		public IN_AddExportCriteriaPlayAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false,
			bool enableMessageTimeout = false, double timeoutDuration = 1.0, string exportFileName = "", List<string> itemsToExport = default,
			bool exportAll = false, string saveBehavior = "DateAndTimePrefix", bool promptForFileName = true) :
			base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
		{
			ExportFileName = exportFileName;
			ExportItems = itemsToExport ?? new List<string>();
			ExportAllItems = exportAll;
			SaveBehavior = saveBehavior;
			PromptForFileName = promptForFileName;
		}

		/// <summary>
		/// Gets the command from this.
		/// </summary>
		/// <returns></returns>
		protected override AddPlayToyCommand<PlayExportCriteria> OnGetCommandFromThis() =>
			new(CurrentFacade, "Export Criteria", CurrentFacade.PlayToysManager.ActivePlayList, "Export Criteria");
		/// <summary>
		/// Harvests the results.
		/// </summary>
		/// <exception cref="BrasaVel.Actions.Base.ScriptCommandException">
		/// </exception>
		protected override void HarvestResults()
		{
			//Initialize output parameters of functional call (functional return value)
			if( !CommonInit(_command.Facade, _command.NewToy) )
				throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

			// The view model is looked up for the toy just added; if it is not a
			// PlayExportCriteriaViewModel, every later step is skipped and no error is raised.
			var exportCriteriaViewModel = _command.Facade.ViewModelManager.ViewModelForToy( _command.NewToy ) as PlayExportCriteriaViewModel;
			if( exportCriteriaViewModel != null )
			{
				// Settings are built from the view model's current ExportSettings so fields this
				// action does not touch keep their values when the whole object is set back below.
				var settings = new ExportSettings(exportCriteriaViewModel.ExportSettings);
				// A blank or whitespace-only name is allowed only when the user will be prompted;
				// with no name and no prompt there is nothing to write to.
				if( string.IsNullOrWhiteSpace( ExportFileName ) && !PromptForFileName )
				{
					// We have neither an output file name nor are we prompting. Fatal error.
					throw new ScriptCommandException("No export file name specified.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
                
				// With prompting on and no name given, the existing output path from the copied
				// settings is kept.
				if (!string.IsNullOrWhiteSpace(ExportFileName))
				{
					// We have an input name to set already. Do it:
					settings.OutputFilePath = ExportFileName;
				}

                // SaveBehavior must parse as a SaveBehaviorOption name; the constructor default
                // "DateAndTimePrefix" differs from the property initializer used by the
                // parameterless constructor.
                InputValidator.Parse<SaveBehaviorOption>(() => SaveBehavior, out Enum saveBehavior);
                settings.Option = (SaveBehaviorOption)saveBehavior;

                // Only one of the two branches runs: selected items are copied into the toy's
                // bucket, or the toy is switched to export everything and ExportItems is ignored.
                if (!ExportAllItems)
                {
                    // The names in ExportItems are resolved to items before copying, so each name
                    // has to match an existing item.
                    InputValidator.Parse(() => ExportItems, out List<Cubby> exportItemsList);

                    var bucket = _command.NewToy.GetData();
                    var copyCmd = new CopyCommand(_command.Facade, exportItemsList, bucket, false);
                    RunSync(copyCmd);
                }
                else
                {
                    var viewModelSetCmd = exportCriteriaViewModel.GetSetPromptForExportEverythingCommand(ExportAllItems);
                    RunSync(viewModelSetCmd);
                }


                // The settings, including path and save option, are applied through a command
                // rather than assigned directly, and this happens before the prompt flag is set
                // below.
                var setCommand = new SetViewModelPropertyCommand(CurrentFacade, exportCriteriaViewModel.GetPropOrField(nameof(PlayExportCriteriaViewModel.ExportSettings)), _command.NewToy,
					toyVm => toyVm, settings);
				RunSync(setCommand);

				//handle dialog/no-dialog scenario
				var showDialogCmd = exportCriteriaViewModel.GetSetPromptForFilenameCommand(PromptForFileName);
				RunSync(showDialogCmd);

				// With no prompt the file name is set once more on the view model's own
				// ExportSettings after the prompt flag has been applied; the empty-name case was
				// already rejected above.
				if( !PromptForFileName )
				{
					var commandSetName = new SetViewModelPropertyCommand(CurrentFacade,
						exportCriteriaViewModel.ExportSettings.GetPropOrField(nameof(ExportSettings.OutputFilePath)),
						_command.NewToy, vm => settings, ExportFileName);
					RunSync(commandSetName);
				}
			}
		}

		

		/// <summary>
		/// Gets an action description
		/// </summary>
		public override string Description => $"{Strings.Add} {Strings.Export_Criteria_To_Csv} {Strings.Action}";

		/// <summary>
		/// The on set this from command.
		/// </summary>
		/// <param name="cmd">
		/// The cmd.
		/// </param>
		protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayExportCriteria> cmd)
		{
			base.OnSetThisFromCommand(cmd);

			// Names already in the toy's bucket are appended, not replaced, so calling this on an
			// action that already lists items yields duplicates.
			List<string> exportList = cmd.NewToy.GetData().GetChildren().Select(c => c.GetToy().Name).ToList();
			if( exportList.Any() )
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
			// Only SaveBehavior offers enum auto-completion; any other property gets (null, null).
			if( propertyName == nameof(SaveBehavior) )
			{
				return (typeof(SaveBehaviorOption), default);
			}

			return (default, default);
		}
	}

	/// <summary>
	/// Command hidden from the UI so it has no user interface. Only useful for scripting.
	/// </summary>
	[ExposeToScripting(Description = $"Add items to Export Criteria action.", HideFromUI = true)]
	public class IN_AddInputsToExportCriteriaPlayToyCommand : ScriptingCommandWithFacade<UI.BusinessLogic.Commands.AddInputsToNewPlayExportCriteriaToyCommand>
	{
		public override UI.Interfaces.Commands.IScriptingCommand MappedSetCommand { get; set; } = new IN_AddExportCriteriaPlayAction();
	}
}
