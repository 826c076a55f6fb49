/*
 * Shows a dialog from a view model or a view-model type. ShowDialog returns a Task, while Show
 * takes an optional close callback; the owner is optional, and useDefaultOwner defaults to true.
 */
using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

public interface IGarsaliaDialogService
{
    Task ShowDialog(IDriveDialog viewModel, IGarsaliaWindow? owner = null, bool useDefaultOwner = true);
    Task ShowDialog<TViewType>(IGarsaliaWindow? owner = null, bool useDefaultOwner = true) where TViewType : class, IDriveDialog;

    void Show(IDriveDialog viewModel, Action? onClose = null, IGarsaliaWindow? owner = null, bool useDefaultOwner = true);
    void Show<TViewType>(Action? onClose = null, IGarsaliaWindow? owner = null, bool useDefaultOwner = true) where TViewType : class, IDriveDialog;
}
