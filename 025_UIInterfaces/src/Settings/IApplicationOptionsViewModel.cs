/*
 * An options dialog view model with a selected option and a facade supplied through SetFacade.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces.Settings;

public interface IApplicationOptionsViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    Options SelectedOption { get; set; }
    void SetFacade(IFacade facade);
}
