/*
 * Holds COM class ID strings as constants, named FileOpenDialog and KnownFolderManager, for
 * interop code.
 */
namespace UI.WpfCore.Services.FolderBrowserSupport;

internal static class CLSIDGuid
{
    internal const string FileOpenDialog = "DC1C5A9C-E88A-4dde-A5A1-60F82A20AEF7";
    internal const string KnownFolderManager = "4df0c730-df9d-4ae3-9153-aa6b82e9795a";
}
