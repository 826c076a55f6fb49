/*
 * Asks the main graphics pane to save its graphical CAD entities as scene objects, then publishes
 * an informational summary toast. No result from the save call is read before the toast is shown.
 * The command is always executable, and Undo does nothing.
 */
using System;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class SaveCADAsHSFCommand : CommandBase
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SaveCADAsHSFCommand");
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public SaveCADAsHSFCommand(IFacade facade) : base(facade)
		{
		}

		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.SaveGraphicalCADEntitiesAsSceneObjects();
			var payload = new ShowToastPayload(CommandStrings.Results_Summary, CommandStrings.Saved_CAD__instrument_and_imported_CAD__as__hsf_files, ToastSeverity.Information);
			GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
		}



		public override void Undo()
		{
		}

		public override string Description { get ; set ; }

	}
}
