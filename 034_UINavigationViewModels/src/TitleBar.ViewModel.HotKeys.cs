/*
 * Registers the title bar's keyboard shortcuts with ApplicationShortcuts, pairing each handler
 * with a key and a modifier set. Every call passes false for its last two arguments.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;
using static UI.BusinessLogic.KeyboardShortcuts;

namespace UI.Navigation.ViewModels;

public partial class TitleBarViewModel
{
    /// <summary>
    /// The project-file shortcuts: Ctrl+N new, Ctrl+S save, Ctrl+Shift+S save as. Each command
    /// handler below runs under the key its user action shows in the menus (InputGestureText);
    /// undo and redo take Ctrl+Z and Ctrl+Y, the keys a running prompt holds back for itself.
    /// </summary>
    private void SetUpHotKeys()
    {
        // The three file commands go through command objects wrapped in lambdas; the other
        // handlers are passed as methods directly.
        ApplicationShortcuts.Push(() => OnNewFile.ExecuteIfAble(), Key.N, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(() => OnFileSave.ExecuteIfAble(), Key.S, ModifierKeys.Control, false, false);
        // This uses the same key as Ctrl+S; the Shift flag, added with a bitwise OR, keeps the two
        // bindings apart.
        ApplicationShortcuts.Push(() => OnFileSaveAs.ExecuteIfAble(), Key.S, ModifierKeys.Control | ModifierKeys.Shift, false, false);

        ApplicationShortcuts.Push(FileOpen, Key.O, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditUndoLastAction, Key.Z, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditRedoLastAction, Key.Y, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditCut, Key.X, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditCopy, Key.C, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditPaste, Key.V, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditDelete, Key.Delete, ModifierKeys.None, false, false);
        ApplicationShortcuts.Push(EditDuplicate, Key.D, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditAdd, Key.P, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditAddQuick, Key.K, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(EditBulkRenameToys, Key.F2, ModifierKeys.None, false, false);

        // Ctrl+A and Ctrl+Shift+A, like Ctrl+G and Ctrl+Shift+G below, pair an action with its
        // reverse on one letter.
        ApplicationShortcuts.Push(PlaySelectAll, Key.A, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(PlayDeselectAll, Key.A, ModifierKeys.Control | ModifierKeys.Shift, false, false);
        ApplicationShortcuts.Push(PlayGroup, Key.G, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(PlayUngroup, Key.G, ModifierKeys.Control | ModifierKeys.Shift, false, false);
        // F is bound three ways: Ctrl+Shift here, and bare and Shift in the view group below.
        ApplicationShortcuts.Push(PlayFreezeAll, Key.F, ModifierKeys.Control | ModifierKeys.Shift, false, false);
        // Ctrl+R stays distinct from the Ctrl+Alt+Shift+R binding at the end only through its
        // modifiers.
        ApplicationShortcuts.Push(PlayForceRefresh, Key.R, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(PlayInvertCloudSelection, Key.I, ModifierKeys.None, false, false);

        ApplicationShortcuts.Push(ViewFitToSelected, Key.F, ModifierKeys.None, false, false);
        ApplicationShortcuts.Push(ViewFitToAll, Key.F, ModifierKeys.Shift, false, false);
        // Shift+N differs from the Ctrl+N new-file binding only in its modifier.
        ApplicationShortcuts.Push(ViewToggleDrawDirection, Key.N, ModifierKeys.Shift, false, false);
        ApplicationShortcuts.Push(ViewToggleDrawPointLabels, Key.L, ModifierKeys.Control, false, false);
        ApplicationShortcuts.Push(OnToggleIsolateMode, Key.I, ModifierKeys.Shift, false, false);
        ApplicationShortcuts.Push(OnRecalculateProgram, Key.R, ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift, false, false);
    }
}
