/*
 * Opens a project file into a new facade behind a status dialog that receives progress updates,
 * and stores the load result for callers. On an Ok result the file is added to the recent files
 * and a weak reference to the loaded facade is kept. Do then waits for that facade's change queue,
 * refreshes, graphics queue and instrumentation before returning. The command has no facade of its
 * own, so Facade reads as null and ignores assignments.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class OpenFileCommand : CommandBase
    {
        public override string Description { get; set; } = CommandStrings.OpenFile;

        public override Exception CanExecuteException => null;

        public string FilePath { get; }

        public OpenFileCommand(string filePath) : base(null)
        {
            FilePath = filePath;
        }

        // do not allow this command to be redone because a new window will be opened
        protected override bool Undoable => false;

        public override void Do(CancellationToken cancelToken = default)
        {
            using (var vm = new StatusDialogViewModel(CreateDefaultProgressDialogBehavior().ShowsDialogImmediately()))
            {
                var mgr = IoC.Current.Container.GetInstance<IFacadeManager>();
                // .Result blocks the calling thread until the file has loaded.
                Result = mgr.OpenFile(FilePath, vm.StatusUpdater).Result;

                if (Result.Result == LoadFileDescription.Ok)
                {
                    var fileInfo = new FileInfo(FilePath);
                    OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentFiles(fileInfo);

                    var facade = Result.LoadedFacade;
                    _newFacade = new WeakReference<IFacade>(facade);
                    facade.WaitForBuildingChangeQueueToCatchUp();
                    facade.WaitForRefreshesToComplete();
                    facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
                    facade.SetupInstrumentation().Wait();
                }

                // The command is logged whenever a facade was loaded and logging is on, whatever
                // the load outcome.
                if (Result.LoadedFacade?.CommandLogger != null && CommandQueueItem.LogCommands)
                {
                    Result.LoadedFacade?.CommandLogger.LogCommandRan(this);
                }
            }
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

        /// <summary>
        /// Set only inside Do; null before it runs.
        /// </summary>
        public LoadFileResult Result { get; private set; }

        // not used by OpenFileCommand
        public override IFacade Facade
        {
            get => null;
            set { }
        }
        private WeakReference<IFacade> _newFacade;

        /// <summary>
        /// Null until a successful open, and again once the loaded facade has been collected.
        /// </summary>
        public IFacade NewFacade
        {
            get
            {
                if (_newFacade?.TryGetTarget(out IFacade result) == true)
                {
                    return result;
                }
                return null;
            }
        }
    }
}
