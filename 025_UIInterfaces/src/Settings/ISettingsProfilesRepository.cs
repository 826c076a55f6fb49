/*
 * Declares a serializable store that hands out a profile collection for each Type and pushes
 * settings into an IFacade.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.Interfaces.Settings;

public interface ISettingsProfilesRepository : IBlurSerializable
{
    ICollectionNamedSettingsProfiles GetAvailableProfiles(Type type);
    void PushSettingsIntoBuilding(IFacade facade);
}
