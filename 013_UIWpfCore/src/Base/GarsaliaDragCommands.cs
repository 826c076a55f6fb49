/*
 * Declares two attached ICommand properties, DragStartedCommand and DragEndedCommand, so an
 * element can carry commands for the start and end of a drag. Both default to null, and this class
 * only stores them; nothing here executes them.
 */
using System.Windows;
using System.Windows.Input;

namespace UI.WpfCore.Base;

public class GarsaliaDragCommands : DependencyObject
{
    public static readonly DependencyProperty DragStartedCommandProperty =
        DependencyProperty.RegisterAttached("DragStartedCommand", typeof(ICommand), typeof(GarsaliaDragCommands),
            new PropertyMetadata(null));

    /// <summary>
    /// Returns null when no command was attached, so a caller must check before calling Execute.
    /// </summary>
    public static ICommand GetDragStartedCommand(DependencyObject d)
    {
        return (ICommand)d.GetValue(DragStartedCommandProperty);
    }

    public static void SetDragStartedCommand(DependencyObject d, ICommand value)
    {
        d.SetValue(DragStartedCommandProperty, value);
    }

    public static readonly DependencyProperty DragEndedCommandProperty =
        DependencyProperty.RegisterAttached("DragEndedCommand", typeof(ICommand), typeof(GarsaliaDragCommands),
            new PropertyMetadata(null));

    public static ICommand GetDragEndedCommand(DependencyObject d)
    {
        return (ICommand)d.GetValue(DragEndedCommandProperty);
    }

    public static void SetDragEndedCommand(DependencyObject d, ICommand value)
    {
        d.SetValue(DragEndedCommandProperty, value);
    }
}
