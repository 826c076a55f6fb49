/*
 * Merges a project file into the building under Parent through the facade manager taken from the
 * IoC container. Do fails if the file is missing and stores the LoadFileResult in Result for the
 * caller. When a sub node was created it is registered for undo, the file goes on the recent
 * imports list, and Do waits for the graphics queue to catch up.
 */
using System;
using System.IO;
using System.Threading;
using GARSALIA.Data.Framework;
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

namespace UI.BusinessLogic.Commands
{
	public class ImportSAIFileCommand : ImportThingBaseCommand
	{
		public override Exception CanExecuteException => null;

		public string FilePath { get; }

		public LoadFileResult Result { get; private set; }

		public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

		private readonly string _fileName;

		public ImportSAIFileCommand(IFacade facade, string filePath, Cubby context) : base(facade, context)
		{
			FilePath = filePath;
			// The name is kept only if the file exists at construction; otherwise Description
			// shows empty quotes.
			if (File.Exists(filePath))
			{
				_fileName = Path.GetFileName(FilePath);
			}
		}

		public override string Description
		{
			get => CommandStrings.Import_Project + " '" + _fileName + "'";
			set { }
		}

		/////////////
		#region Command Nested Delegates

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			if (!File.Exists(FilePath)) throw new FileNotFoundException("Unable to find file", FilePath);
			var result = IoC.Current.Container.GetInstance<IFacadeManager>().MergeFile(FilePath,StatusUpdater, Parent.GetToy());
			// Item1 is the created sub node, Item2 the load result; Result is set even when no
			// node was created.
			var subNodeCreated = result.Item1;
			var loadFileResult = result.Item2;
			Result = loadFileResult;

			if (subNodeCreated != null)
			{
				AddToUndo(subNodeCreated, cancelToken);
				var file = new FileInfo(FilePath);
				OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentImportFiles(file);
				Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
			}
		}
		#endregion // Command Nested Delegates
	}
}
