namespace UI.Injection.Services.Interfaces
{
    /// <summary>
    /// An open-file dialog: set the properties, call <see cref="ShowDialog"/>, read the file names.
    /// </summary>
    public interface IOpenFileService
    {
        /// <summary>
        /// Shows the dialog; true when the user chose a file.
        /// </summary>
        bool? ShowDialog();

        string FileName { get; set; }

        string SafeFileName { get; }

        string[] FileNames { get; }

        string Filter { get; set; }

        string InitialDirectory { get; set; }

        string DefaultExt { get; set; }

        bool RestoreDirectory { get; set; }

        bool Multiselect { get; set; }

        string Title { get; set; }
    }
}
