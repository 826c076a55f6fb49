/*
 * Names the tooltip attached to a display property. Members take consecutive values from None
 * upward, in declaration order. The closing block adds second names that reuse the value of an
 * earlier member, so both names parse to the same value and compare as equal. Turning such a
 * shared value back into text may give either name.
 */
namespace UI.BusinessLogic.DisplayProperties;

public enum DisplayPropertyTooltip
{
    /// <summary>
    /// None is zero, so a tooltip field that is never set reads as None rather than as a real
    /// tooltip.
    /// </summary>
    None,
    Thickness,
    ToyName,
    ToyColor,
    CADFeatureEdgeFilterDistance,
    CADFeatureSurfaceFilterDistance,
    CADFeatureMaxPointCount,
    CADCurveEdgeFilterDistance,
    UseCADColorTooltip,
    UseDefaultColorTooltip,
    AutomaticBackupIntervalTooltip,
    AutoSaveLimitTooltip,
    DecimalSeparatorTooltip,
    EnableGuidanceTooltip,
    DefineNewLocatorPointTooltip,
    NewCloudVoxelSizeTooltip,
    PreserveRawDataOnSaveTooltip,
    DefaultCloudColoringModeTooltip,
    VoxelSizeTooltip,
    DeleteRawDataTooltip,            
    CloudColoringModeTooltip,
    ShowBoundaryPointsTooltip,
    ShowCloudDirectionsTooltip,
    FilterMeltaRio,
    StripeMaxDeviation,
    StripeMaxPtSpacing,
    MinimumStripeHoleSize,
    StripeFilterAngle,
    StripeConfigPreset,
    Voxelize,
    FinalizeCloudTooltip,
    OffloadScanPassesTooltip,
    ReverseDirectionsTooltip,
    UseDirectSearchTooltip,
    SourcesTooltip,
    VectorLengthOffset,
    VectorPositionOffset,
    VectorLabelDensity,
    DefaultCreateQuickMeshTooltip,
    CreatePreviewMesh,
    QuickMeshStitchOverlap,
    QuickMeshSamplingDensity,
    QuickMeshGridSize,
    QuickMeshRebuild,
    QuickMeshFinalizeMode,
    QuickMeshFinalize,
    IgnoreEdgeProjections,
    SettingProfilesEdgePointNoiseFilterTooltip,
    SettingsProfilesNoToleranceOnPointsTooltip,
    SettingsProfilesValidEdgeFilterTooltip,
    SettingsProfilesValidPointCountTooltip,
    UseSettingInMeshGenerationTooltip,                
    ExplosionDistanceTooltip,
    NoiseReductionThresholdTooltip,
    PointReductionRatioTooltip,            
    BorderExtensionDeviationTooltip,
    MaxTriangleSizeTooltip,
    FillNonRegularHolesTooltip,
    MaxHoleElongationRatioTooltip,
    BorderMaxEdgeLengthTooltip,
    DistanceSelectionTooltip,
    BorderSmoothingIntensityTooltip,
    BorderMaxDeviationTooltip,
    SmoothingIntensityTooltip,
    SmoothingMaxDeviationTooltip,
    ReduceMaxDeviationTooltip,
    ReduceMaxEdgeLengthTooltip,
    RefineMaxDeviationTooltip,
    MinimalTriangleSizeTooltip,
    DistanceWrongPointTooltip,
    AverageEdgeLengthTooltip,
    MeshSmallestHoldDiameterTooltip,
    IgnoreScanDirectionTooltip,
    CaliperSearchLength,
    MatchNominalDirectionTooltip,
    SetFromDataTooltip,
    MeshBorderImprovementTooltip,
    MeshFillHolesEnabledTooltip,
    MeshSmoothingDistanceFactorTooltip,
    CircleFromTangentLinesQuadrantTooltip,
    CriticalWavelengthTooltip,
    SelectItemsForPerimeterTooltip,
    SubtractivePerimeterTooltip,
    ClosePerimeterTooltip,
    AllowableRmsErrorTooltip,
    OffsetHandlingMethodTooltip,
    ProbingDirectionTooltip,
    ApproachDirectionTooltip,
    TemperatureTooltip,
    PressureTooltip,
    HumidityTooltip,
    MeasurementRmsTooltip,
    TimestampTooltip,
    LargeHudFontTooltip,
    SmallHudFontTooltip,
    RejectOutliersTooltip,
    OutlierSigmaTooltip,
    RawScanPassPointCountTooltip,
    ScanPassPointCountTooltip,
    IsSimulatedTooltip,
    HasDirectionsMetadataTooltip,
    HasIntensitiesMetadataTooltip,
    HasQualitiesMetadataTooltip,
    HasBoundariesMetadataTooltip,
    FrozenTooltip,
    HasScanlinesMetadataTooltip,
    IsProbedTooltip,
    PlanarOffsetTooltip,
    RadialOffsetTooltip,
    ResetAdjustmentTransformTooltip,
    FitScanPassesTooltip,
    InputPointCountTooltip,
    PointCountTooltip,
    DeleteNoiseTooltip,
    PointSizeTooltip,            
    ClippingPlaneOffsetTooltip,
    /// <summary>
    /// This is the last member with an implicit value. New tooltips belong here, before the
    /// aliases: inserting one earlier renumbers every member after it. The aliases follow such a
    /// change on their own because they refer to names, not numbers.
    /// </summary>
    RestoreOriginalDataTooltip,
    // The names the features ribbon, the application options and the import dialog give the
    // tooltips above.
    DefaultColoringMode = DefaultCloudColoringModeTooltip,
    PreserveRawDataOnSave = PreserveRawDataOnSaveTooltip,
    SpecsMetrologyImportReverseDirections = ReverseDirectionsTooltip,
    StripeAngleFilter = StripeFilterAngle,
    StripeHoleSize = MinimumStripeHoleSize,
    VoxelizeNewClouds_DefaultColoring = Voxelize,
    /// <summary>
    /// VoxelizeNewClouds_DefaultColoring maps to Voxelize, and this alias maps to
    /// NewCloudVoxelSizeTooltip rather than VoxelSizeTooltip, so the two voxel-size tooltips stay
    /// distinct values.
    /// </summary>
    VoxelSize_DefaultColoring = NewCloudVoxelSizeTooltip,
    DecimalSeparatorHelp = DecimalSeparatorTooltip,
    AutomaticBackup = AutomaticBackupIntervalTooltip,
    AutomaticBackupCount = AutoSaveLimitTooltip,
    LargeHudFont = LargeHudFontTooltip,
    /// <summary>
    /// A member without an initializer added after this line would take SmallHudFontTooltip plus
    /// one, which is RejectOutliersTooltip's value, rather than a new value of its own.
    /// </summary>
    SmallHudFont = SmallHudFontTooltip
}
