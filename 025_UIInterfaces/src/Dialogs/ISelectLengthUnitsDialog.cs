/*
 * Dialog contract for choosing a length unit: callers can set its title and can read the chosen
 * unit type and whether the dialog was canceled.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

public interface ISelectLengthUnitsDialog : IViewBoss, IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
    void SetTitle(string selectUnitsTitle);
    UnitOfLength.UnitType SelectedUnitType { get; }
    bool WasCanceled { get; }
}
