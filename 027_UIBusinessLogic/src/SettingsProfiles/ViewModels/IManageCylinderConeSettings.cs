/*
 * Exposes the linear offset of cylinder and cone settings as a length value.
 */
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public interface IManageCylinderConeSettings
    {
        LengthValue LinearOffset { get; }
    }
}
