using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces.Reports;

/// <summary>
/// View Model for the drawing presenter.  This thing is loaded and presented
/// as a dialog from instructions.
/// </summary>
public interface IShowDrawingViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    /// <summary>
    /// dialogTimeout pairs a flag with a duration; readOnly defaults to false, allowing edits.
    /// </summary>
    void LoadFromToy(
        DrawingToy toy, 
        (bool timeout, double timeSeconds) dialogTimeout,
        bool readOnly = false);

    void SetTitle(Func<string> titleString);
    IAsyncCommand Accept { get; }
}
