/*
 * Exports every CAD model in the session to .prc files in a desktop folder. It gathers models from
 * CAD toy view models and CAD pieces from instrument graphics, skipping NoConnect instruments.
 * Each export is logged as success or failure, and a summary toast gives the total and the failure
 * count. Undo does nothing, so exported files stay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.CAD;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands
{
	public class ExportAllCADAndInstToPRCCommand : CommandBase
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ExportAllCADAndInstToPRCCommand");
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public ExportAllCADAndInstToPRCCommand(IFacade facade) : base(facade)
		{
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			// modelNames and cadModels are filled in step, so index i in one matches index i in
			// the other.
			var modelNames = new List<string>();
			var cadModels = new List<CADModel>();

			var errorCount = 0;
			//Gather CAD models
			foreach (var aCadToyViewModel in Facade?.ViewModelManager.AllToyViewModelsOfType<CadToyViewModel>())
			{
				var cad = aCadToyViewModel.Toy.Model;
				modelNames.Add(aCadToyViewModel.Name.BuildingValue);
				cadModels.Add(cad);
			}
			//Gather instrument models
			foreach (var anInstrumentToyViewModel in Facade?.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().Where((inst) => { return inst.Type != InstType.NoConnect; }))
			{
				var instCADModels = new List<CADModel>();
				GetInstrumentCADModels(anInstrumentToyViewModel, out instCADModels);
				var pieceIndex = 0;
				foreach (var aCad in instCADModels)
				{
					// Pieces are numbered among CAD pieces only, e.g. the second CAD piece of
					// Tracker becomes Tracker-1.
					modelNames.Add(anInstrumentToyViewModel.Name.BuildingValue + $"-{pieceIndex}");
					cadModels.Add(aCad);
					pieceIndex++;
				}
			}
			//Process/Export models
			for (int i = 0; i < cadModels.Count; i++)
			{
				var cadModel = cadModels[i];
				var modelName = modelNames[i];
				if (ExportCADAsPRC(modelName, cadModel))
				{
					logger.Info("EXPORTED " + modelName + " (" + (i + 1).ToString() + " of " + cadModels.Count.ToString() + "): " + Path.GetFileName(cadModel.FileName));
				}
				else
				{
					logger.Info("FAILED " + modelName + " (" + (i + 1).ToString() + " of " + cadModels.Count.ToString() + "): " + Path.GetFileName(cadModel.FileName));
					errorCount++;
				}
			}
			// The toast is published even when no models were found, reporting 0 processed and 0
			// failures.
			var payload = new ShowToastPayload(CommandStrings.Results_Summary, string.Format(CommandStrings.Processed__0__models___1__failures, cadModels.Count, errorCount), ToastSeverity.Information);
			GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
		}

		public override void Undo()
		{
		}

		public override string Description { get ; set ; }

		/// <summary>
		/// Yields an empty list when the view model or its toy is null, and keeps only CADModel
		/// pieces.
		/// </summary>
		private void GetInstrumentCADModels(InstrumentToyViewModel vm, out List<CADModel> cadModels)
		{
			cadModels = new List<CADModel>();
			if (vm == null)
				return;

			if (vm.Toy == null)
				return;

			foreach (var piece in vm.Graphics.InstModelPieces)
			{
				if (piece is CADModel)
					cadModels.Add((CADModel)piece);
			}
		}

		/// <summary>
		/// Returns whatever ExportToFile reports, which decides the success or failure count in Do.
		/// </summary>
		private bool ExportCADAsPRC(string modelName, CADModel cad)
		{
				var outputDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
					"Exported CAD Models");
				
				Directory.CreateDirectory(outputDir);

				string filePath = null;
				var tryCounter = 0;
				// Takes the first free name, e.g. Part-a.step.prc, then Part-a.step.1.prc, then
				// Part-a.step.2.prc.
				while (filePath == null)
				{
					var countSuffix = string.Empty;
					if (tryCounter > 0)
						countSuffix = $".{tryCounter}";
					
					var file = Path.Combine(outputDir, modelName + "-" + Path.GetFileName(cad.FileName)) + countSuffix + ".prc";

					if (!File.Exists(file))
					{
						filePath = file;
					}

					tryCounter++;
				}

				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}

				return cad.ExportToFile(filePath, new CADModel.ExportToFileOptions());

		}
	}
}
