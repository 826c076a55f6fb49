/*
 * Imports a file, parsed as ParseDetails describes, into the building under a parent cubby, with
 * progress and status reporting. Do refuses cloud point imports when the entitlement blocks cloud
 * operations, and pauses the building change queue around Building.ImportFile. On results it gives
 * imported toys unique names when names were imported, registers them for undo, adds the file to
 * the recent imports list and requests a sweep. A null result ends quietly, while an empty one
 * posts a status and fails the command.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using FileInfo = UI.Settings.FileInfo;

namespace UI.BusinessLogic.Commands
{
	public class ImportFileCommand : ImportThingBaseCommand, ICreateFeatureThatMightNeedToBeGrouped
	{
		public override Exception CanExecuteException => null;
		public string FilePath { get; set; }
		public FileParseDetails ParseDetails { get; set; }
		public ImportTargetOptions TargetOptions { get; set; }
		private readonly ProgressUpdater _progressUpdater;

		/////////////
		#region Constructor


		public ImportFileCommand(IFacade facade, string filePath, FileParseDetails parseDetails, ImportTargetOptions targetOptions, Cubby context = null) : base(facade, context)
		{
			FilePath = filePath;
			ParseDetails = parseDetails;
			TargetOptions = targetOptions;
			// The status naming the file is posted only once the progress updater reports that it
			// has begun.
			_progressUpdater = new ProgressUpdaterWithBegin() { OnProgessBegun = () => StatusUpdater.Update(string.Format(Strings.Import_Text_File___0__, FilePath)) };
			// Sets the initial status at construction, before Do runs.
			StatusUpdater.Update(CommandStrings.Import_In_Progress, CommandStrings.Parsing_File_for_Import___);
		}

		#endregion Constructor

		// Command Delegates
		/////////////
		#region Private Delegates

		public override string Description
		{
			get { return CommandStrings.Import_Points; }
			set { }
		}

		public override IUpdateProgressViewModel ProgressUpdater => _progressUpdater;

		public override IProgressDialogBehavior ProgressDialogBehavior
		{
			get
			{
				var behavior = base.ProgressDialogBehavior;
				// Delay in milliseconds before the progress dialog shows: 1000 when cubbies were
				// created, otherwise 0.
				behavior.DialogStartDelayMs = NewCubbiesCreated.Any()
					? 1000 //This command is going to create new nodes
					: 0;//This command is just moving data, no time for dialoges!
				return behavior;
			}
		}

		public override bool IsCancelable => true;

		#endregion // Private Delegates

		#region Command Nested Delegates

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{

			if (ParseDetails.ImportType == ImportType.CloudPoints && ProviderStubHub.Entitlement.IsBlockingCloudOperations)
			{
				throw new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
			}

			try
			{
				// The queue is resumed both right after the import and in finally, so it is also
				// resumed when the import throws or is cancelled.
				Facade.PauseBuildingChangeQueue();

				var thingsImported = Facade.Building.ImportFile(FilePath, ParseDetails, TargetOptions, Facade.Building.Converter.WorkingFrame, Parent, cancelToken, ProgressUpdater);

				Facade.ResumeBuildingChangeQueue();

				// A null result ends without an undo entry, recent file entry or error.
				if (thingsImported == null) return;

				if (thingsImported.Any())
				{
					// Imported names can clash with existing ones, so each toy is renamed to a
					// unique name based on its imported name.
					if (ParseDetails.FieldsToImport.Contains(ImportField.Name))
					{
						foreach (var c in thingsImported)
						{
							var toy = c.GetToy();
							GARSALIA.Data.Framework.Building.GiveToyUniqueNameUsingThingAugmenter(toy, toy.Name);
						}
					}	
					AddToUndo(thingsImported, cancelToken);
					var file = new FileInfo(FilePath);

					OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentImportFiles(file);
					RequestDirtSweep();
				}
				else
				{
					StatusUpdater.Update(CommandStrings.Import_failed__No_data_found_that_matches_import_format_);
					// The message appears in the status and as the command failure.
					throw new CommandFailureException(CommandStrings.Import_failed__No_data_found_that_matches_import_format_);
				}
			}
			finally
			{
				Facade.ResumeBuildingChangeQueue();
			}
		}

		/// <summary>
		/// Features created by this import are grouped under the instruments group.
		/// </summary>
		public GroupNodeName GroupType => GroupNodeName.Instruments;

		#endregion // Command Nested Delegates
	}
}
