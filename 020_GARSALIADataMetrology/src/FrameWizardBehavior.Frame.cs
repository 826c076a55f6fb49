using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

public partial class FrameWizardBehavior
{
    /// <summary>
    /// Builds a frame from the extracted axes (their Z axes, reversed as the settings ask) and origin, with the origin
    /// values, rotations and translate order of the settings. False when an item is missing or the axes are parallel.
    /// </summary>
    private bool MakeFrameFromExtractedItems(DataExtractionHelpers.AxisExtractionItem primary,
        DataExtractionHelpers.AxisExtractionItem secondary, OriginExtractionItem origin, out NTransform frame)
    {
        frame = null;
        if (primary?.axis == null || secondary?.axis == null || origin == null)
            return false;
        var set = TypedSettings;
        NVector3 p = primary.axis.GetZAxis(), s = secondary.axis.GetZAxis(), o = origin.origin;
        if (set.PrimaryAxisReversed)
            p = -p;
        if (set.SecondaryAxisReversed)
            s = -s;
        if (set.ProjectOriginToPrimaryPlane && p.IsValid())
            o -= p.Normalize() * (o - primary.axis.GetTranslation()).Dot(p.Normalize());
        return FrameFactory.MakeFrame(o, set.DesiredOriginValues, set.FrameRotationAngles, set.TranslateBeforeRotating,
            p, set.PrimaryAxisComponent, s, set.SecondaryAxisComponent, out frame, out _);
    }
}
