/*
 * Declares a dialog view model that adds one settable profile-management view model to its
 * inherited dialog members.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces.Settings;

public interface IManageProfilesDialogViewModel : IViewBoss, IDriveDialog, IRefreshable
{
    IManageSettingsProfilesViewModel SettingsProfiles { get; set; }
}
