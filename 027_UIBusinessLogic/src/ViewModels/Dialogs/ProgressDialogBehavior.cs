/*
 * Holds the header, message, start delay and modality of a progress dialog, plus a fluent helper
 * that sets the delay to zero and returns the same object for chaining.
 */
using UI.Interfaces.Dialogs;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class ProgressDialogBehavior : IProgressDialogBehavior, IProgressDialogStatus
{
    public string LocalizedHeader { get; set; }
    public string LocalizedMessage { get; set; }
    public int DialogStartDelayMs { get; set; }
    public bool IsModal { get; set; }
}

public static class CommandProgressDialogBehaviorFluentExtensions
{
    public static IProgressDialogBehavior ShowsDialogImmediately(this IProgressDialogBehavior s)
    {
        s.DialogStartDelayMs = 0;
        return s;
    }
}
