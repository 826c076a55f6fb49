/*
 * A serializable set of general tolerances: deviation settings for linear dimensions, external
 * radii and chamfer heights, and angles, plus form-and-position settings for straightness and
 * flatness, runout, symmetry and perpendicularity.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;

public interface IGeneralTolerances : IBlurSerializable
{
    ToleranceDeviationSettings LinearDimensions { get; }
    ToleranceDeviationSettings ExternalRadiusAndChamferHeights { get; }
    ToleranceDeviationSettings AngularDimensions { get; }

    FormAndPositionToleranceSettings StraightnessAndFlatness { get; }
    FormAndPositionToleranceSettings Runout { get; }

    FormAndPositionToleranceSettings Symmetry { get; }

    FormAndPositionToleranceSettings Perpendicularity { get; }
}
