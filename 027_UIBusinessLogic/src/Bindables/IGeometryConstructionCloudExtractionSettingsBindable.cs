using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Settings surface for cloud extraction during geometry construction, refreshable so bound views
/// can re-read state.
/// </summary>
public interface IGeometryConstructionCloudExtractionSettingsBindable : IRefreshable
{
    /// <summary>
    /// False when default settings will be used on the instrument. True when settings must be changed in the advanced region.
    /// </summary>
    BoolValue InAdvancedMode { get; }
        
    /// <summary>
    /// A <see cref="IManageSettingsProfilesViewModel"/>
    /// </summary>
    IManageSettingsProfilesViewModel ManageProfilesVm { get; }

}
