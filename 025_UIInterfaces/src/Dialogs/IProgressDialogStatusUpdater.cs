/*
 * Progress-dialog contracts. A status holds a localized header and message, the updater replaces
 * them and raises property changes, the behavior adds a start delay in milliseconds and modality,
 * and a progress view model tracks completion or indeterminate progress.
 */
using System.ComponentModel;
using GARSALIA.Core;

namespace UI.Interfaces.Dialogs;

public interface IProgressDialogStatusUpdater : IProgressDialogStatus, INotifyPropertyChanged
{
    void Update(string header, string message);
    void Update(string message);
}

public interface IUpdateProgressViewModel : IUpdateProgress
{
    int Completed { get; set; }
    bool IndeterminateProgress { get; set; }
}

public interface IProgressDialogStatus
{
    string LocalizedHeader { get; }
    string LocalizedMessage { get; }
}

public interface IProgressDialogBehavior : IProgressDialogStatus
{
    int DialogStartDelayMs { get; set; }
    bool IsModal { get; set; }
}
