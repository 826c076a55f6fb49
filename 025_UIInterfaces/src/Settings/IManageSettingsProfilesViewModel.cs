/*
 * Declares the view model for managing settings profiles. It exposes display strings and commands
 * to add, apply, delete, copy, import, export and restore factory settings. It also holds the
 * editable name, the selection value and the list of named profiles with a settable active
 * default. It is disposable and refreshable.
 */
using Prism.Commands;
using System.Windows.Input;
using UI.Interfaces.Data;

namespace UI.Interfaces.Settings;

public interface IManageSettingsProfilesViewModel : IRefreshable, IDisposable
{
    bool UserDefinedProfileSelected { get; }

    bool SingleManagedObject { get; }

    string SettingsTypeName { get; }

    string DefaultProfileHeader { get; }

    string ManageProfileDialogTitle { get; }

    /// <summary>
    /// Unlike the other commands, this one is typed and takes a nullable Guid parameter.
    /// </summary>
    DelegateCommand<Guid?> OpenFullManageDialog { get; }

    ICommand AddSettingsAsNewProfile { get; }
    ICommand ApplyProfileToManagedObjects { get; }
    ICommand DeleteProfile { get; }
    ICommand CreateEditableCopyOfProfile { get; }

    ICommand ImportProfiles { get; }
    ICommand ExportProfiles { get; }
    ICommand RestoreFactory { get; }

    ITextValue EditableProfileName { get; }
    ISelectableValue SelectedProfileProperty { get; }

    INamedSettingsProfile ActiveDefaultProfile { get; set; }
    List<INamedSettingsProfile> AvailableProfiles { get; }
}
