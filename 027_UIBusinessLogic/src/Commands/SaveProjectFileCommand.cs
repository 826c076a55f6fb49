/*
 * Saves the open project by writing it to a temporary file and only then replacing the target, so
 * a failed write leaves the existing file in place. Do reports the outcome through SaveState,
 * LastResult and LastException. ShowSaveErrors turns a failed SaveState into a toast for autosave
 * or into an error dialog otherwise. Manual saves also release and retake the file lock, reset the
 * change count, and update the facade's path and the recent-files list; autosaves skip all of
 * this. The command is never undoable.
 */
using System;
using System.IO;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using Prism;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Injection;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class SaveProjectFileCommand : CommandBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SaveProjectFileCommand");
        /// <summary>
        /// True for autosave. It changes the description and skips the file-lock, change-count and
        /// recent-files steps.
        /// </summary>
        private readonly bool _forAutosave;

        public override Exception CanExecuteException  => null;

        public SaveProjectFileCommand(IFacade facade, string savedFilePath, bool forAutosave,
            SaveBehaviorOption saveBehavior = SaveBehaviorOption.Overwrite)
            : base(facade)
        {
            FilePath = savedFilePath;
            SaveBehavior = saveBehavior;
            _forAutosave = forAutosave;

        }
        public string FilePath { get; private set; }
        public SaveBehaviorOption SaveBehavior { get; }
        public override string Description
        {
            get => _forAutosave ? Strings.AutomaticBackups : Strings.Save;
            set { }
        }

        protected override Boolean Undoable => false;

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public SaveState SaveState { get; private set; }

        public override void Do(CancellationToken cancelToken = default)
        {

            // Pending computation and queued building changes are flushed first, so the saved file
            // reflects the latest edits.
            Facade.DemandSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

            string tempFilePath;
            try
            {
                // If no temp file can be created, the command fails before anything is written.
                tempFilePath = Path.GetTempFileName();
            }
            catch (Exception e)
            {
                logger.Debug($"{e.Message}, {e.InnerException}");
                LastResult = false;
                LastException = new CommandFailureException(String.Format(Strings.Unable_to_Save___0__, FilePath));
                return;
            }

            // Kept so the project ID can be restored if the save fails, because the next line
            // updates it before writing.
            var projectID = Facade.ProjectID;

            Facade.UpdateProjectIdForNewFileName(FilePath);
            SaveState = IoC.Current.Container.GetInstance<IFacadeManager>().Save(Facade, tempFilePath);

            if (SaveState == SaveState.Success)
            {
                try
                {
                    if (!_forAutosave)
                    {
                        // A manual save releases the lock on the current file before the target is
                        // deleted and replaced; the lock is taken again on the new path after
                        // success.
                        Facade.ReleaseFileLock();
                    }

                    if (!SaveBehavior.Equals(SaveBehaviorOption.Overwrite))
                    {
                        // Non-overwrite behaviors rewrite the target name. The rewritten path is
                        // what later messages, the facade and the recent-files list use.
                        FilePath = SaveBehavior.AugmentFileNameForSaveBehavior(FilePath);
                    }

                    // File.Delete does nothing when the target does not exist, so a first save to
                    // a new path reaches the move.
                    // The temp file is first moved beside the target, so the slow move that can
                    // fail happens while the existing file is still in place.
                    var stagedFilePath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), Path.GetRandomFileName());
                    File.Move(tempFilePath, stagedFilePath);
                    tempFilePath = stagedFilePath;
                    File.Delete(FilePath);
                    File.Move(tempFilePath, FilePath);
                }
                catch (Exception e)
                {
                    // Only UnauthorizedAccessException is reported as read-only or locked; any
                    // other exception becomes Failure. By now tempFilePath may point to the staged
                    // copy beside the target, and that copy is what gets deleted.
                    SaveState = e is UnauthorizedAccessException ? SaveState.ReadOnlyOrLocked : SaveState.Failure;
                    File.Delete(tempFilePath);
                }
            }
            else
            {
                // A failed write discards the temp file and restores the project ID captured
                // before saving.
                File.Delete(tempFilePath);
                Facade.ProjectID = projectID;
            }

            if (SaveState == SaveState.ReadOnlyOrLocked)
            {
                LastResult = false;
                LastException = new CommandFailureException(CommandStrings.The_file_is_read_only_or_locked);
                return;
            }

            if (SaveState == SaveState.Failure)
            {
                LastResult = false;
                LastException = new CommandFailureException(String.Format(Strings.Unable_to_Save___0__, FilePath));
                return;
            }

            if (!_forAutosave)
            {
                // A successful manual save clears the unsaved-change count and binds the facade
                // and its file lock to the saved path.
                Facade.DocumentChangeCount = 0;
                Facade.FilePath = FilePath;
                Facade.ObtainFileLock();
                UI.Settings.FileInfo fileInfo = new UI.Settings.FileInfo(FilePath);
                OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentFiles(fileInfo);
                ShowToastPayload.ToastSuccessfulSave(FilePath);
            }
        }

        /// <summary>
        /// Success shows nothing. For a ReadOnlyOrLocked manual save, the dialog shows the
        /// formatted unable-to-save message with the locked text as extra detail. An autosave with
        /// the same state joins both texts into one warning toast.
        /// </summary>
        public static void ShowSaveErrors(SaveState saveResult, string filePath, bool forAutosave)
        {
            if (saveResult == SaveState.Success)
                return;

            var showAsDialog = String.Empty;
            var showInToast = String.Empty;
            if (saveResult == SaveState.ReadOnlyOrLocked)
            {
                if (forAutosave)
                {
                    showInToast = String.Format(Strings.Unable_to_Save___0__, filePath) + ". " + CommandStrings.The_file_is_read_only_or_locked;
                }
                else
                {
                    showAsDialog = String.Format(Strings.Unable_to_Save___0__, filePath);
                    showInToast = CommandStrings.The_file_is_read_only_or_locked;
                }
            }
            else if (saveResult == SaveState.Failure)
            {
                if (forAutosave)
                {
                    showInToast = String.Format(Strings.Unable_to_Save___0__, filePath) + ". " + CommandStrings.TheFileCouldNotBeSaved;
                }
                else
                {
                    showAsDialog = String.Format(Strings.Unable_to_Save___0__, filePath);
                    showInToast = CommandStrings.TheFileCouldNotBeSaved;
                }                
            }


            // Autosave errors use the autosave title and a non-blocking toast; manual save errors
            // go to the message box service.
            var title = forAutosave ? Strings.AutosaveError : CommandStrings.SaveError;
            if (forAutosave)
            {
                ShowToastPayload toast = new ShowToastPayload(title, showInToast, ToastSeverity.Warning);
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
            else
            {
                GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(title, showAsDialog, showInToast);
            }
        }
    }
}
