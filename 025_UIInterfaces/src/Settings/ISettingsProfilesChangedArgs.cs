/*
 * Describes a profiles change: an optional new active id, an optional changed-profile id and a
 * repository flag.
 */
namespace UI.Interfaces.Settings;

public interface ISettingsProfilesChangedArgs
{
    Guid? NewActive { get; }

    Guid? ProfileValuesChanged { get; }

    bool RepositoryChanged { get; }
}
