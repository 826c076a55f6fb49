namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// What a tolerance is for. Aliases share a value: the general names and the ISO 2768 table
    /// names point at the group they describe.
    /// </summary>
    public enum ToleranceType
    {
        FeatureFit,
        Alignment,
        DriftCheck,
        AutoMeasure,
        FormAndPosition,
        RMS,
        LinearDimensions,
        ExternalRadiusAndChamferHeights,
        /// <summary>The angular general table (and its user-defined value).</summary>
        Angular,
        /// <summary>The angular general settings as a whole; measured in angle units.</summary>
        SecondaryAngular,
        StraightnessAndFlatness,
        Perpendicularity,
        Symmetry,
        Runout,
        /// <summary>How a criteria's deviation is checked (Criteria.cs): not toleranced, radially, on both sides, as an angle, squared, about a centerline.</summary>
        Irrelevant,
        Radial,
        TwoSided,
        Theta,
        Squared,
        Centerline,

        GeometryFit = FeatureFit,
        Automeasure = AutoMeasure,
        FormFit = FormAndPosition,
        LinearDimension = LinearDimensions,
        GeneralLinearDimensions = LinearDimensions,
        DIN_ISO_2768_T1 = LinearDimensions,
        ExternalRadiusAndChamferHeight = ExternalRadiusAndChamferHeights,
        ExternalRadiusChamferHeight = ExternalRadiusAndChamferHeights,
        GeneralExtRadiusChamferHeights = ExternalRadiusAndChamferHeights,
        DIN_ISO_2768_T1_ExternalRadiusAndChamferHeights = ExternalRadiusAndChamferHeights,
        GeneralAngularDimensions = Angular,
        DIN_ISO_2768_T1_Angles = Angular,
        AngularDimensions = SecondaryAngular,
        AngularDimension = SecondaryAngular,
        GeneralStraightnessAndFlatness = StraightnessAndFlatness,
        DIN_ISO_2768_T2_StraightnessAndFlatness = StraightnessAndFlatness,
        GeneralPerpendicularity = Perpendicularity,
        DIN_ISO_2768_T2_Perpendicularity = Perpendicularity,
        GeneralSymmetry = Symmetry,
        DIN_ISO_2768_T2_Symmetry = Symmetry,
        GeneralRunOut = Runout,
        DIN_ISO_2768_T2_Runout = Runout,
    }
}
