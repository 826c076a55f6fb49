/*
 * Saves the current project, showing a save dialog when saving as or when the project has no path
 * yet, and then reports the outcome. A read-only target brings up a Retry / Save As / Cancel box,
 * and the first two choices run the whole flow again. SaveCompleted is reset at the start of each
 * run and set only when the save state is Ok, so callers should read it after awaiting.
 */
using System.IO;
using System.Threading.Tasks;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SaveProjectFileUserAction : UserAction
    {
        private string _filePath;
        private bool _saveAs;
        /// <summary>
        /// This indicates whether a save was completed or not, and also whether a soft-save (save during save prompt)
        /// was completed. This is used by certain workflows before exiting the software.
        /// </summary>
        public bool SaveCompleted { get; set; }

        public SaveProjectFileUserAction(IFacade facade, bool saveAs = false) : base(facade)
        {
            // The path is taken at construction. Later runs use the path chosen in an earlier
            // dialog, not the facade's current one.
            _filePath = facade.FilePath;
            _saveAs = saveAs;
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override async Task OnExecute()
        {
            SaveCompleted = false;
            if (_saveAs || _filePath == null)
            {
                // The lock is released while the dialog is open. It is taken back on cancel only
                // if the project already had a path.
                Facade.ReleaseFileLock();
                ISaveFileService saveFileService = Injector.GetInstance<ISaveFileService>();
                // Example: an unsaved project suggests Untitled.sai, while a project saved as
                // a.sai suggests a.sai.
                saveFileService.FileName = _filePath == null ? Strings.Untitled + ".sai" : Path.GetFileName(_filePath);
                if (_saveAs)
                {
                    saveFileService.InitialDirectory = Path.GetDirectoryName(_filePath);
                }

                saveFileService.DefaultExt = ".sai*";
                saveFileService.Filter = $"{Strings.Inspire_Files} (*.sai)|*.sai";

                bool? dialogResult = saveFileService.ShowDialog();
                // Both false and null count as a cancel.
                if (dialogResult != true)
                {
                    if (_filePath != null)
                    {
                        Facade.ObtainFileLock();
                    }

                    return;
                }

                _filePath = saveFileService.FileName;
            }

            var cmd = new SaveProjectFileCommand(Facade, _filePath, false);
            await cmd.Run();
            SaveState result = cmd.SaveState;
            if (result == SaveState.WarningReadOnly)
            {
                var responseObject = Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox
                {
                    Title = CommandStrings.Unable_to_Save_Project,
                    Header = string.Format(Strings.Unable_to_Save___0__, _filePath),
                    Message = (CommandStrings.The_file_is_read_only_),
                    IconResource = "ExclamationIconForDialog",
                    RightButton = DialogButton.Cancel,
                    RightButtonShortcut = 'C',
                    MiddleButton = DialogButton.SaveAs,
                    MiddleButtonShortcut = 'S',
                    LeftButton = DialogButton.Retry,
                    LeftButtonShortcut = 'R',
                    DefaultButton = DialogButton.Retry,
                    Location = GarsaliaMessageBox.StartupLocation.CenterParent
                });

                switch (responseObject)
                {
                    case DialogButton.Cancel:
                        return;
                    case DialogButton.SaveAs:
                        // _saveAs stays true afterwards, so later runs of this action also show
                        // the dialog.
                        _saveAs = true;
                        await OnExecute();
                        return;
                    case DialogButton.Retry:
                        // Each nested run resets and sets SaveCompleted itself, and the return
                        // keeps this run from reporting errors a second time.
                        await OnExecute();
                        return;
                }
            }

            // Reached for every other save state, and for any message-box answer not handled
            // above.
            SaveProjectFileCommand.ShowSaveErrors(result, _filePath, false);
            if (result == SaveState.Ok)
            {
                SaveCompleted = true;
            }
        }

        public override string MenuTitle => Strings.Save;
    }
}
