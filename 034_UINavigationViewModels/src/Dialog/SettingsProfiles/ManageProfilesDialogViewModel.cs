using System.Composition;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;

namespace UI.Navigation.ViewModels.Dialog.SettingsProfiles;

/// <summary>
/// A dialog box containing the Manage Settings Profile interface
/// </summary>
[Export(typeof(IManageProfilesDialogViewModel))]
public class ManageProfilesDialogViewModel : ViewBoss, IManageProfilesDialogViewModel
{
    /// <summary>
    /// View model of the Manage Settings Profile dialog
    /// </summary>
    public IManageSettingsProfilesViewModel SettingsProfiles { get; set; }

    /// <summary>
    /// The window takes its title from the associated view model (useAssociatedViewModelTitle):
    /// the dialog title the profiles hold.
    /// </summary>
    public override string Title => SettingsProfiles?.ManageProfileDialogTitle;

    /// <summary>
    /// Ctor
    /// </summary>
    public ManageProfilesDialogViewModel() : base(new WindowParameters(null, showClose: true),
        allowProfileEdit: true, enablePlaceholderTitle: true,
        useAssociatedViewModelTitle: true, showErrors: true)
    {
    }
}
