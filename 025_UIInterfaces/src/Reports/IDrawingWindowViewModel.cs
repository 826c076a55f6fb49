/*
 * A drawing window view model with paired calls around a graphics prompt, plus an edit mode turned
 * on for one item, with optional locking.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces.Reports;

public interface IDrawingWindowViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    void PrepareForGraphicsPrompt();
    void CleanupAfterGraphicsPrompt();

    void EnableEditMode(
        IToyViewModel itemToEdit,
        bool lockEditItem = false, 
        bool bypassToyLock = false);

    void DisableEditMode();
}
