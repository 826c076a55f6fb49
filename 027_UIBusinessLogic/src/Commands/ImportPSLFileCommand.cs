/*
 * Imports a PSL scan line file as a new cloud holding one scan pass per scan, all attached to a
 * newly added imported instrument. Do checks the entitlement and that the file exists, adds the
 * instrument with a nested AddInstrumentCommand and gives its transform the identity. Then
 * ImportPSLData parses the file, creates the cloud under Parent and fills each pass with chunks
 * scaled from FileUnits to the building's length units before finishing it. Last, the file is
 * added to the recent imports list and a sweep is demanded. FilePath must be set before the
 * command runs.
 */
using System;
using System.IO;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Instruments.PluginSupport;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using FileInfo = UI.Settings.FileInfo;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;

namespace UI.BusinessLogic.Commands
{
	public class ImportPSLFileCommand : ImportThingBaseCommand
	{
		public override Exception CanExecuteException => null;

		public string FilePath { get; set; }

		/// <summary>
		/// Set in Do from the nested command's first new cubby; ImportPSLData uses it for every
		/// pass, so it must be set before that call.
		/// </summary>
		private Instrument MeasurementInstrument { get; set; }

		public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

		public override string Description { get; set; } = CommandStrings.Import_PSL_File;


		/// <summary>
		/// Length unit of the coordinates in the file; metres unless the caller changes it.
		/// </summary>
		public UnitOfLength.UnitType FileUnits { get; set; } = UnitOfLength.UnitType.Meters;

		public ImportPSLFileCommand(IFacade facade, Cubby context) : base(facade, context)
		{
		}

		/////////////
		#region Command Nested Delegates

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
			{
				throw new CommandFailureException(CommandStrings.LicenseNoCloudOperations);
			}

			// Checked before anything is added, so a missing file creates no instrument.
			if (!File.Exists(FilePath)) throw new FileNotFoundException(Localization.Strings.File_Not_Found, FilePath);

			var fileName = Path.GetFileName(FilePath);

			// Add a Cubby and instrument to hold the data
			var instrumentCommand = new AddInstrumentCommand(Facade, PluginAndInst.Imported, CommandStrings.Import_Instrument + "_" + fileName);
			DoNestedCommand(instrumentCommand, cancelToken);

			// This instrument need to be at the rendering origin so NOT in the building frame
			MeasurementInstrument = (Instrument)instrumentCommand.FirstNewCubbyCreated.GetToy();
			MeasurementInstrument.InstTrans.SetIdentity();

			ImportPSLData();

			// update recently imported items
			var file = new FileInfo(FilePath);
			OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentImportFiles(file);

			// Demands the sweep with a fresh token, so cancelToken does not stop it.
			Facade.DemandSweep(default(CancellationToken));
		}

		#endregion // Command Nested Delegates

		/////////////
		#region Private Members

		private void ImportPSLData()
		{
			var importer = new PolyWorksScanLineImporter();

			// Chunks are scaled from FileUnits to the building's units, so with the default of metres a
			// coordinate of 1.2 becomes 1200 in a millimetre building.
			var conversionFactor = UnitOfLength.GetConversionFactor(FileUnits, Building.Converter.BuildingUnits.LengthUnits);

			// False means the format was not valid; by then only the instrument has been added.
			if (importer.ImportPSLFile(FilePath))
			{
				// file format valid
				string cloudName = Path.GetFileName(FilePath);
				// The cloud takes the file name and is created under Parent's data;
				// PreserveRawDataOnSave is passed here and set again on the toy.
				var cloudOrCube = (CloudWithInputs)Building.AddCloudWithInputs(Parent.Data, cloudName, 0, false, OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave).GetToy();
				cloudOrCube.PreserveRawDataOnSave = OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave;
				foreach (var scanLine in importer.Scans)
				{
					// Every pass gets the same name, the pass noun followed by 1.
					var passOrScanline = (ScanPassToy)Building.AddScanPass(cloudOrCube, GARSALIA.Data.Metrology.Strings.Pass_Noun + "1", MeasurementInstrument, 0, 0).GetToy();
					foreach (var scanChunk in scanLine)
					{
						// Scales each chunk in place before it is added to the pass.
						scanChunk.Scale(conversionFactor);
						passOrScanline.AddChunk(scanChunk);
					}
					// optimize/lock
					passOrScanline.FinishReceiving();
				}
			}
			else
			{
				// Invalid file, no data to import
				throw new CommandFailureException(CommandStrings.Invalid_PSL_File);
			}
		}
		#endregion // Private Members
	}
}
