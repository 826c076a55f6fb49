/*
 * An import-file dialog view model. Initialize takes a file path and returns a bool. The view
 * model exposes the path, the user-cancelled flag, the parse details and the import target
 * options.
 */
using GARSALIA.Data.Metrology.Import;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;

namespace UI.Interfaces.UI;

public interface IImportFileViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    string FilePath { get; }

    bool UserCancelled { get; }

    FileParseDetails CurrentFileParseDetails { get; }

    ImportTargetOptions CurrentImportTargetOptions { get; }

    bool Initialize(string filePath);
}
