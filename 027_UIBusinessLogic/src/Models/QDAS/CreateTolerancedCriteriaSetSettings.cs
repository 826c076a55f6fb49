/*
 * Immutable pair of a frame-of-reference transform and default tolerances, passed unchanged to
 * every criteria-set computation of one export.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;

namespace UI.BusinessLogic.Models.QDAS;

public class CreateTolerancedCriteriaSetSettings
{
    public CreateTolerancedCriteriaSetSettings(NTransform frameOfReference, IDefaultTolerances defaultTolerances)
    {
        FrameOfReference = frameOfReference;
        DefaultTolerances = defaultTolerances;
    }

    public NTransform FrameOfReference { get; }
    public IDefaultTolerances DefaultTolerances { get; }
}
