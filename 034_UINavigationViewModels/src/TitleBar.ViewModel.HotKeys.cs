using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;
using static UI.BusinessLogic.KeyboardShortcuts;

namespace UI.Navigation.ViewModels;

public partial class TitleBarViewModel
{
    /// <summary>
    /// The project-file shortcuts: Ctrl+N new, Ctrl+S save, Ctrl+Shift+S save as.
    /// </summary>
    private void SetUpHotKeys()
    {
        ApplicationShortcuts.Push(() => OnNewFile.ExecuteIfAble(), Key.N, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(() => OnFileSave.ExecuteIfAble(), Key.S, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(() => OnFileSaveAs.ExecuteIfAble(), Key.S, ModifierKeys.Control | ModifierKeys.Shift, false, false);
    }
}
