/*
 * Wraps a WPF SaveFileDialog so that callers on any thread can set it up, show it and read the
 * chosen path. If the chosen file is locked, the user is offered Cancel or Save As. Every property
 * reads or writes the dialog, which is created lazily through the dispatcher. Without [Shared],
 * each composition request gets its own instance and its own dialog.
 */
using System.Composition;
using System.Threading;
using Microsoft.Win32;
using GARSALIA.Logging;
using UI.BusinessLogic;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.WpfCore.Services
{
    [Export(typeof(ISaveFileService))]
    public class SaveFileService : ISaveFileService
    {
        private SaveFileDialog _prompt;
        private bool _ignoreLockStatus = false;

        /// <summary>
        /// Builds the dialog through the dispatcher the first time it is used. Later accesses reuse
        /// it, so earlier settings and the last file name carry over between calls.
        /// </summary>
        private SaveFileDialog Prompt
        {
            get
            {
                if (_prompt == null)
                {
                    _dispatcherHelper.Invoke(() => { _prompt = new SaveFileDialog(); });
                }

                return _prompt;
            }
        }

        public bool? ShowDialog()
        {
            if (!string.IsNullOrEmpty(Filter))
            {
                Prompt.Filter = Filter;
            }

            if (!string.IsNullOrEmpty(InitialDirectory))
            {
                Prompt.InitialDirectory = InitialDirectory;
            }

            Prompt.OverwritePrompt = OverwritePrompt;

            bool? dialogResult = null;

            // On the dispatcher thread the modal dialog is shown directly. From any other thread
            // it is queued to the dispatcher, and this thread blocks on the event until the
            // delegate has stored the result, so callers see a synchronous call either way.
            if (_dispatcherHelper.CheckAccess())
            {
                dialogResult = Prompt.ShowDialog();
            }
            else
            {
                ManualResetEvent allDone = new ManualResetEvent(false);

                _dispatcherHelper.BeginInvoke(() =>
                {
                    dialogResult = Prompt.ShowDialog();
                    allDone.Set();
                });

                allDone.WaitOne();
            }

            // Unless IgnoreLockStatus is set, a locked or read-only target brings up a message box
            // offering Cancel or Save As, with Cancel as the default.
            if (!IgnoreLockStatus && Prompt.FileName.IsFileLocked())
            {
                var message = new GarsaliaMessageBox
                {
                    Title = string.Format(Strings.Unable_to_Save___0__, Prompt.FileName),
                    Message = CommandStrings.The_file_is_read_only_or_locked,
                    IconResource = "ExclamationIconForDialog",
                    RightButton = DialogButton.Cancel,
                    RightButtonShortcut = 'C',
                    MiddleButton = DialogButton.SaveAs,
                    MiddleButtonShortcut = 'S',
                    DefaultButton = DialogButton.Cancel,
                    Location = GarsaliaMessageBox.StartupLocation.CenterOwner
                };

                DialogButton result = IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(message);
                // Cancel returns false. Save As runs the whole method again, so the user can retry
                // until they pick a usable file or cancel, and a null result from the retry
                // becomes false. Any other button falls through.
                switch (result)
                {
                    case UI.Interfaces.Dialogs.DialogButton.Cancel:
                        return false;
                    case UI.Interfaces.Dialogs.DialogButton.SaveAs:
                        return ShowDialog() ?? false;
                }
            }

            // A null dialog result is stored as false, while the nullable value itself is still
            // returned.
            PreviousShowDialogResult = dialogResult ?? false;

            return dialogResult;
        }

        public bool PreviousShowDialogResult { get; private set; }

        public string FileName { get => Prompt.FileName; set => Prompt.FileName = value; }
        public string Filter { get => Prompt.Filter; set => Prompt.Filter = value; }
        public int FilterIndex { get => Prompt.FilterIndex; set => Prompt.FilterIndex = value; }
        public string InitialDirectory { get => Prompt.InitialDirectory; set => Prompt.InitialDirectory = value; }
        public bool OverwritePrompt { get => Prompt.OverwritePrompt; set => Prompt.OverwritePrompt = value; }

        public bool IgnoreLockStatus {
            get => _ignoreLockStatus;
            set => _ignoreLockStatus = value;
        }

        public string DefaultExt { get => Prompt.DefaultExt; set => Prompt.DefaultExt = value; }
        public string PromptTitle { get => Prompt.Title; set => Prompt.Title = value; }
        public bool AddExtension { get => Prompt.AddExtension; set => Prompt.AddExtension = value; } 

        /// <summary>
        /// Resolved from the IoC container when the instance is constructed; the Prompt getter and
        /// ShowDialog rely on it for thread access.
        /// </summary>
        private IDispatcher _dispatcherHelper = IoC.Current.Container.GetInstance<IDispatcher>();
    }
}
