/*
 * Exposes one reused OpenFileDialog through IOpenFileService, passing each property straight
 * through to it. When the user first confirms a file, a handler brings the application window
 * forward and moves keyboard focus to the main window, then unhooks itself, so later ShowDialog
 * calls on the same instance skip that step.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using UI.Injection.Services.Interfaces;

namespace UI.WpfCore.Services
{
    [System.Composition.Export(typeof(IOpenFileService))]
    public class OpenFileService : IOpenFileService
    {
        /// <summary>
        /// Created once per service instance, so settings such as Filter, Title and
        /// InitialDirectory persist between ShowDialog calls.
        /// </summary>
        private readonly OpenFileDialog ofd = new OpenFileDialog();

        public OpenFileService()
        {
            ofd.FileOk += Ofd_FileOk;
        }

        // BC-PgDn-SaveResults.Inspire fails with the file save dialog not brought to front, so we need to do this for all file dialogs,
        // which includes PalletMapping where we need to use a file dialog for a .csv file.
        private void Ofd_FileOk(object sender, CancelEventArgs e)
        {
            GARSALIA.Instruments.WindowHelper.BringInspireToFront();
            // Focus is set within the main window's focus scope, so that window's logical focus
            // moves to the window itself.
            var sc = FocusManager.GetFocusScope(Application.Current.MainWindow);
            FocusManager.SetFocusedElement(sc, Application.Current.MainWindow);
            // Unsubscribing here means the handler runs only for the first accepted selection of
            // this instance.
            ofd.FileOk -= Ofd_FileOk;
        }

        public bool? ShowDialog()
        {
            return ofd.ShowDialog();
        }

        public string FileName
        {
            get => ofd.FileName;
            set => ofd.FileName = value;
        }

        public string SafeFileName => ofd.SafeFileName;

        public string[] FileNames => ofd.FileNames;

        public string Filter
        {
            get => ofd.Filter;
            set => ofd.Filter = value;
        }

        public string InitialDirectory
        {
            get => ofd.InitialDirectory;
            set => ofd.InitialDirectory = value;
        }

        public string DefaultExt
        {
            get => ofd.DefaultExt;
            set => ofd.DefaultExt = value;
        }

        public bool RestoreDirectory
        {
            get => ofd.RestoreDirectory;
            set => ofd.RestoreDirectory = value;
        }

        public bool Multiselect
        {
            get => ofd.Multiselect;
            set => ofd.Multiselect = value;
        }

        public string Title
        {
            get => ofd.Title;
            set => ofd.Title = value;
        }
    }
}
