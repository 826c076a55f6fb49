/*
 * Menu actions that open a project file. After the unsaved-changes check, the path comes from the
 * constructor or from an open-file dialog, and the runner opens it. The base class holds this
 * shared flow. OpenFileUserAction adds the Ctrl+O gesture text, and OpenSampleFileUserAction
 * starts the dialog in a Sample Files folder beside the running assembly without restoring the
 * directory. The static Finish turns a load result into an error toast, with no toast on Ok.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public abstract class OpenFileUserActionBase : UserAction, IMenuUserAction
    {
        private string _filePath;
        /// <summary>
        /// Passed to the dialog's RestoreDirectory; it is false for the sample-files action.
        /// </summary>
        private bool _restoreDirectory = true;

        protected OpenFileUserActionBase(IFacade facade, string filePath, bool restoreDirectory = true) : base(facade)
        {
            _filePath = filePath;
            _restoreDirectory = restoreDirectory;
        }

        /// <summary>
        /// When set, this is the dialog's starting folder; otherwise the dialog keeps its own
        /// default.
        /// </summary>
        public string InitialDirectory { get; protected set; }

        protected override async Task OnExecute()
        {
            // Check if we've got unsaved changes
            if (!(await UnsavedChangesHelper.ShowDialog(Facade)))
            {
                return;
            }

            // A path given to the constructor skips the dialog, and a null from the dialog means
            // the user cancelled.
            string filePath = _filePath ?? await GetFilePathInfoIfNeeded();
            if (filePath == null)
            {
                return;
            }

            await FacadelessRunner.RunOpenFile(filePath);

            // Clearing the path after a run means executing the same action again shows the dialog
            // instead of reopening the constructor's path.
            _filePath = null;
        }

        private async Task<string> GetFilePathInfoIfNeeded()
        {
            IOpenFileService service = Injector.GetInstance<IOpenFileService>();
            service.Filter = $"{Strings.Inspire_Files} (*.sai)|*.sai|{Strings.All_Files} (*.*)|*.*";
            service.RestoreDirectory = _restoreDirectory;

            if (InitialDirectory != null)
            {
                service.InitialDirectory = InitialDirectory;
            }

            bool? result = service.ShowDialog();
            // Only an explicit false counts as a cancel.
            if (result == false)
            {
                // Cancelled
                return null;
            }

            return service.FileName;
        }

        public static async Task Finish(LoadFileResult result, string filePath)
        {
            string message = null;

            // Example: DoesNotExist with path "a.sai" gives the does-not-exist message formatted
            // with "a.sai", while MissingSerialNumber uses the file and app versions from the
            // result.
            switch (result.Result)
            {
                case LoadFileDescription.Ok:
                    break;
                case LoadFileDescription.DoesNotExist:
                    message = string.Format(CommandStrings.File___0___does_not_exist__561_0__, filePath);
                    break;
                case LoadFileDescription.MissingSerialNumber:
                    message = string.Format(CommandStrings.This_file_was_saved_in_version__0__and_cannot_be_opened_in_version__1___which_is_older___561_3_, result.FileVersion, result.AppVersion);
                    break;
                case LoadFileDescription.SkippedDataLoadError:
                    message = string.Format(Strings.CannotReadFileMustBeUpdated, filePath);
                    break;
                case LoadFileDescription.InsufficientDiskSpace:
                    message = string.Format(Strings.CannotReadFileOutOfDiskSpace, filePath);
                    break;
                // Both outcomes share the generic cannot-read message.
                case LoadFileDescription.Exception:
                case LoadFileDescription.GeometricData:
                    message = string.Format(CommandStrings.Can_not_read_file___0____561_1__, filePath);
                    break;
                default:
                    // A result value not listed here throws instead of being ignored.
                    throw new ArgumentOutOfRangeException();
            }
            
            // Ok leaves message null, so no toast is published.
            if (message != null)
            {
                var payload = new ShowToastPayload(Strings.Unable_to_Load_File, message, ToastSeverity.Error) { ToastDuration = TimeSpan.Zero };
                Aggregator.GetEvent<ShowToastEvent>()
                    .Publish(payload);
            }
        }

        protected override bool IsSupportedInSpcSampleContext => true;
        protected override bool IsSupportedInInspireViewer => true;
    }
    
    public class OpenFileUserAction : OpenFileUserActionBase
    {
        public OpenFileUserAction(IFacade facade, string filePath = null) : base(facade, filePath)
        {
            
        }
        public override string MenuTitle => Strings.Open___;

        public override string InputGestureText => "Ctrl+O";
    }
    
    public class OpenSampleFileUserAction : OpenFileUserActionBase
    {
        public OpenSampleFileUserAction(IFacade facade, string filePath = null) : base(facade, filePath, false)
        {
            // The folder is found relative to the executing assembly's directory, not the current
            // working directory.
            InitialDirectory = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"Sample Files");
        }
        
        public override string MenuTitle => Strings.Open_Sample_Files___;
    }
}
