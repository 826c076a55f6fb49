/*
 * Exports the supplied toy view models to a file and reports any export failure as a command
 * failure. Do first works out the output path from the save-behaviour option, then builds project
 * settings from the application settings and the QDAS part name and description. It hands both,
 * with the default tolerances, to Exporter.Export. The command is not undoable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Metrology.Tolerance;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys.Export;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.FileOperations
{
	public class ExportQDASCommand : CommandBase
	{
		private readonly ExportSettings _exportSettings;
		private readonly ExportQDASSettings _qDasInfo;
		private readonly IDefaultTolerances _defaultTolerances;

		public override Exception? CanExecuteException => null;

		public ExportQDASCommand(IFacade facade, ExportSettings exportSettings,
								 ExportQDASSettings qdasInfo, IEnumerable<IToyViewModel> exportItems,
								 IDefaultTolerances defaultTolerances) : base(facade)
		{
			_exportSettings = exportSettings;
			_qDasInfo = qdasInfo;
			_defaultTolerances = defaultTolerances;
			ExportItems = exportItems;
		}

		protected override bool Undoable => false;

		public IEnumerable<IToyViewModel> ExportItems { get; set; }

		/// <summary>
		/// Static, so it can be checked without a command instance; the decision rests entirely on
		/// ExportableThingsFactory.
		/// </summary>
		public static bool IsValidChild(IToyViewModel tvm)
		{
			return ExportableThingsFactory.IsThingExportable(tvm);
		}

		public override void Do(CancellationToken cancelToken = default)
		{
			var outputPath = _exportSettings.OutputFilePath;
			// Any option other than Overwrite alters the file name before export.
			if (_exportSettings.Option != SaveBehaviorOption.Overwrite)
			{
				outputPath = PlayToyExtensions.AugmentFileNameForSaveBehavior(_exportSettings.Option, outputPath);
			}

			// Only Overwrite lets the exporter replace an existing file without asking; any other
			// option has already renamed the path above.
			var canOverwriteWithoutQuestion = _exportSettings.Option == SaveBehaviorOption.Overwrite;

			var settings = new ProjectSettings(Facade)
			{
				UserName = Facade.Settings.UserName,
				PartNumber = _qDasInfo.PartName,
				JobName = _qDasInfo.PartDescription,
				SerialNumber = Facade.Settings.SerialNumber
			};

			var result = Exporter.Export(Facade, ExportItems, outputPath, canOverwriteWithoutQuestion, settings, _defaultTolerances);
			// Any status other than Success is turned into a CommandFailureException carrying that
			// status's error message, so failure is signalled by throwing rather than by a return
			// value.
			if (result != ExportStatus.Success)
			{
				throw new CommandFailureException(result.GetExportErrorMessage());
			}
		}

		public override string Description { get; set; }
	}
}
