/*
 * Shows a message box view model over a parent window, either modally or not.
 */
using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs.WarningViews;

public interface IGarsaliaMessageBox
{
    void ShowModal(GarsaliaMessageBox vm, IGarsaliaWindow parent);
    void ShowNonModal(GarsaliaMessageBox vm, IGarsaliaWindow parent);
}
