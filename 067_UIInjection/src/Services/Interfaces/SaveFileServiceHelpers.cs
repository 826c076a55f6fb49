using System.Diagnostics;
using System.IO;

namespace UI.Injection.Services.Interfaces
{
    /// <summary>
    /// Helpers for files chosen with the save-file dialog.
    /// </summary>
    public static class SaveFileServiceHelpers
    {
        /// <summary>
        /// Opens Explorer on the file's folder with the file selected (the folder alone if the file is
        /// not there).
        /// </summary>
        public static void OpenFolderInExplorer(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            var arguments = File.Exists(filePath) ? $"/select,\"{filePath}\"" : $"\"{Path.GetDirectoryName(Path.GetFullPath(filePath))}\"";
            Process.Start(new ProcessStartInfo("explorer.exe", arguments) { UseShellExecute = true });
        }
    }
}
