using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using static GARSALIA.Core.Tolerance.ToleranceType;

namespace GARSALIA.Data.Metrology.Tolerance;

public static class ToleranceTypeExtensions
{
    /// <summary>
    /// Returns a copy, so the caller can edit it without changing the defaults.
    /// </summary>
    public static ISetHighTolerance GetToleranceCopy(this IDefaultTolerances defaultTolerances, ToleranceType toleranceType)
    {
        return GetTolerance(defaultTolerances, toleranceType).MakeCopy();
    }
    
    public static ISetHighTolerance GetTolerance(this IDefaultTolerances defaultTolerances,
        ToleranceType toleranceType)
    {
        // Angular gives the user-defined part of the angular settings. AngularDimensions gives the
        // whole settings object, whose values follow the general table when the settings are
        // nominally defined. The kinds that say how a criteria is checked (Criteria.cs) take the
        // feature-fit default, or the angular one for Theta. Any type not listed throws.
        return toleranceType switch
        {
            FeatureFit => defaultTolerances.FeatureFit,
            Angular => defaultTolerances.AngularDimensions.UserDefinedTolerance,
            ToleranceType.Alignment => defaultTolerances.Alignment,
            ToleranceType.DriftCheck => defaultTolerances.DriftCheck,
            AutoMeasure => defaultTolerances.AutoMeasure,
            LinearDimensions => defaultTolerances.LinearDimensions,
            FormAndPosition => defaultTolerances.FormAndPosition,
            RMS => defaultTolerances.RMS,
            ExternalRadiusAndChamferHeights => defaultTolerances.ExternalRadiusAndChamferHeights,
            ToleranceType.AngularDimensions => defaultTolerances.AngularDimensions,
            StraightnessAndFlatness => defaultTolerances.StraightnessAndFlatness,
            Perpendicularity => defaultTolerances.Perpendicularity,
            Symmetry => defaultTolerances.Symmetry,
            Runout => defaultTolerances.Runout,
            Irrelevant or Radial or TwoSided or Squared or Centerline => defaultTolerances.FeatureFit,
            Theta => defaultTolerances.AngularDimensions.UserDefinedTolerance,
            _ => throw new ArgumentOutOfRangeException(nameof(toleranceType), toleranceType, null)
        };
    }
}
