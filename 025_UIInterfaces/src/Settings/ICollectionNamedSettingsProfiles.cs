/*
 * Declares a serializable collection of settings profiles identified by Guid, with one Active
 * profile. It offers operations to add, copy, rename, delete, merge, restore and save profiles.
 * Changes are announced through ProfilesChangedEvent, whose args carry an optional new active id,
 * an optional changed profile id and a repository flag.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.Interfaces.Data;

namespace UI.Interfaces.Settings;

public interface ICollectionNamedSettingsProfiles : IBlurSerializable
{
    event EventHandler<ISettingsProfilesChangedArgs> ProfilesChangedEvent;
    ISettingsProfile Active { get; }
    ISettingsProfile GetCopyOfProfile(Guid id);
    void MakeActive(Guid id);
    bool IsNewNameForProfileValid(string name, ISettingsProfile profile = null);
    /// <summary>
    /// Each tuple gives a profile's name, the profile itself, and whether it is the active one.
    /// </summary>
    List<(string name, ISettingsProfile value, bool isActive)> AvailableProfileDetails { get; }
    void RestoreFactoryDefaults();
    string DeleteProfile(ISettingsProfile settings, string name = "");
    ISettingsProfile AddNewProfile(ISettingsProfile settings, string name, bool makeActive, bool createAsCopyForEdit = true);
    bool RenameProfile(ISettingsProfile profile, string newName);
    int MergeProfiles(ICollectionNamedSettingsProfiles collection, bool useMergedActiveProfile = false);
    void PushSettingsIntoBuilding(IFacade facade);
    void SaveChanges(IFacade facade = null);
    bool SaveChangesToProfile(ISettingsProfile newSettings);
}
