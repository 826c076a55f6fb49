/*
 * Each command carries one desired window state, fixed by its subclass constructor, and maps it to
 * the matching WPF SystemCommands call on the window passed as the command parameter. The four
 * subclasses cover close, maximize, restore and minimize.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace UI.WpfCore.Commands;

public abstract class WindowDialogCommandBase : ICommand
{
    private readonly DesiredWindowState _desiredWindowState;

    public WindowDialogCommandBase(DesiredWindowState desiredWindowState)
    {
        _desiredWindowState = desiredWindowState;
    }

    /// <summary>
    /// Always true, so a control bound to this command is never disabled by it.
    /// </summary>
    public bool CanExecute(object parameter)
    {
        return true;
    }

    public void Execute(object parameter)
    {
        // The target window comes from the command parameter; a parameter that is not a Window
        // reaches the SystemCommands call as null.
        var window = parameter as Window;
        switch (_desiredWindowState)
        {
            case DesiredWindowState.Close:
                SystemCommands.CloseWindow(window);
                break;
            case DesiredWindowState.Max:
                SystemCommands.MaximizeWindow(window);
                break;
            case DesiredWindowState.Min:
                SystemCommands.MinimizeWindow(window);
                break;
            // Normalize maps to RestoreWindow, which returns a maximized or minimized window to
            // its normal size.
            case DesiredWindowState.Normalize:
                SystemCommands.RestoreWindow(window);
                break;
        }
    }

    public event EventHandler CanExecuteChanged;
}

public class WindowDialogCloseCommand : WindowDialogCommandBase
{
    public WindowDialogCloseCommand() : base(DesiredWindowState.Close) { }
}

public class WindowDialogMaximizeCommand : WindowDialogCommandBase
{
    public WindowDialogMaximizeCommand() : base(DesiredWindowState.Max) { }
}

public class WindowDialogNormalizeCommand : WindowDialogCommandBase
{
    public WindowDialogNormalizeCommand() : base(DesiredWindowState.Normalize) { }
}

public class WindowDialogMinimizeCommand : WindowDialogCommandBase
{
    public WindowDialogMinimizeCommand() : base(DesiredWindowState.Min) { }
}
