namespace UI.Injection.Services.Interfaces
{
    /// <summary>
    /// A save-file dialog: set the properties, call <see cref="ShowDialog"/>, read <see cref="FileName"/>.
    /// </summary>
    public interface ISaveFileService
    {
        /// <summary>
        /// Shows the dialog; true when the user chose a file.
        /// </summary>
        bool? ShowDialog();

        bool PreviousShowDialogResult { get; }

        string FileName { get; set; }

        string Filter { get; set; }

        int FilterIndex { get; set; }

        string InitialDirectory { get; set; }

        bool OverwritePrompt { get; set; }

        /// <summary>
        /// When false, a chosen file that is locked or read-only is refused.
        /// </summary>
        bool IgnoreLockStatus { get; set; }

        string DefaultExt { get; set; }

        string PromptTitle { get; set; }

        bool AddExtension { get; set; }
    }
}
