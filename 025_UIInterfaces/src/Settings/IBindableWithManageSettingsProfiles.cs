/*
 * Exposes a view model for managing settings profiles, for views to bind against.
 */
namespace UI.Interfaces.Settings;

public interface IBindableWithManageSettingsProfiles
{
    IManageSettingsProfilesViewModel ManageProfilesVm { get; }
}
