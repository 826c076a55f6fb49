/*
 * Exposes circle and slot extraction settings as bindable values: boolean switches that choose
 * algorithms and filters, and length values that set the radial and depth offsets and bandwidths.
 */
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public interface IManageCircleSlotExtractionSettings
    {
        BoolValue UseThickAlgorithm { get; }
        BoolValue UseThinAlgorithm { get; }
        BoolValue UseSectionCutAlgorithm { get; }

        LengthValue RadialOffset { get; }
        LengthValue RadialBandwidth { get; }
        LengthValue DepthOffset { get; }
        LengthValue DepthBandwidth { get; }

        BoolValue NoiseFilter { get; }
        BoolValue UseBoundaryPoints { get; }
    }
}
