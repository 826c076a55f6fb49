/*
 * A dialog view model for document settings, initialized from new drawing settings.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces.Reports;

public interface IDocumentSettingsViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    void InitializeForNewDrawingSettings(NewDrawingSettings settings);
}
