/*
 * Lists composite groups and ties each one except None to a template name through its Template
 * attribute. Values run from zero in declaration order, so inserting a member renumbers every
 * member after it. Template names are not unique: three vector groups share one name, as do the
 * circle and slot extraction settings. Mapping a template name back to a group therefore cannot
 * tell those groups apart.
 */
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.Mapping;

public enum CompositeGroup
{
    /// <summary>
    /// None carries no Template attribute, so reading the attribute from it returns nothing and
    /// callers must allow for that.
    /// </summary>
    None,
    [Template( "ToyDirectionTemplate" )]
    Direction,
    /// <summary>
    /// VectorGroup, CenterToAxisVectorGroup and CenterToCenterVectorGroup all name
    /// VectorGroupTemplate; they remain separate values but pick the same template.
    /// </summary>
    [Template( "VectorGroupTemplate" )]
    VectorGroup,
    [Template( "VectorGroupTemplate" )]
    CenterToAxisVectorGroup,
    [Template( "VectorGroupTemplate" )]
    CenterToCenterVectorGroup,
    [Template( "ColorizerTemplate" )]
    Colorizer,
    [Template( "RelationshipAlignmentSummaryTemplate" )]
    RelationshipSummary,
    [Template( "RelationshipAlignmentToleranceTemplate" )]
    RelationshipTolerance,
    [Template( "ConstructionCreateNominalTemplate" )]
    CreateNominal,
    [Template( "GeometryConstructionCloudExtractionSettingsAutoAdvancedTemplate" )]
    GeometryConstructionCloudExtractionSettingsAutoAdvanced,
    [Template( "GeometryConstructionMeshExtractionSettingsTemplate" )]
    GeometryConstructionMeshExtractionSettings,
    [Template("ToyNormalTemplate")]
    Normal,
    [Template("ConstructionSettingsRadialFitTemplate")]
    RadialSettings,
    [Template("ComparisonSummaryTemplate")]
    ComparisonSummary,
    [Template("AlignmentCombinedScaleTemplate")]
    AlignmentCombinedScale,
    /// <summary>
    /// Circle and slot extraction settings share CircleSlotExtractGutsTemplate. Cylinder and cone
    /// settings, below, go further and share a single member as well as its template.
    /// </summary>
    [Template("CircleSlotExtractGutsTemplate")]
    CircleCloudExtractionSettings,
    [Template("CircleSlotExtractGutsTemplate")]
    SlotCloudExtractionSettings,
    [Template("PointGeometryConstructionCloudExtractionSettingsTemplate")]
    PointCloudExtractionSettings,
    [Template("ConeCylinderExtractGutsTemplate")]
    CylinderConeCloudExtractionSettings,
    [Template("AlignmentActiveInstrumentTemplate")]
    AlignmentActiveInstrument,
    [Template("CutStatisticsTemplate")]
    CutStatistics,
    [Template("PlayInstructionDurationTemplate")]
    PlayInstructionDuration,
    [Template("PlayDrawingDurationTemplate")]
    PlayDrawingDuration,
    [Template("PlayRunProgramDurationTemplate")]
    PlayRunProgramDuration,
    [Template("PlaySetUserNameTemplate")]
    PlaySetUserName,            
    [Template("PlaySetJobNameTemplate")]
    PlaySetJobName,            
    [Template("PlaySetPartNumberTemplate")]
    PlaySetPartNumber,            
    [Template("PlaySetSerialNumberTemplate")]
    PlaySetSerialNumber,
    [Template("MeasurementLimitTemplate")]
    MeasurementLimit,
    [Template("ConstructionSettingLineTemplate")]
    LineSetting,
    [Template("GuidanceToleranceTemplate")]
    GuidanceTolerance,
    [Template("CrossSectionFitResultsTemplate")]
    CrossSectionFitResults,
    [Template("RpsAlignmentFitSummaryWithStatusTemplate")]
    RpsAlignmentFitSummaryWithStatus,
    [Template("AutoMeasureMeasurementsBottomTemplate")]
    AutoMeasureMeasurementsBottom,
    [Template("AutoMeasureModeControlTemplate")]
    AutoMeasureModeControl,
    [Template("InstrumentScaleTemplate")]
    InstrumentScale,
    [Template("DriftCheckChecksTemplate")]
    DriftCheckChecks,
    [Template("GroupBaselineTableTemplate")]
    GroupMeasurementBaselineReferences,
    [Template("ToyRadiusDiameterTemplate")]
    ToyRadiusDiameter,
    [Template("ToyMajorMinorRadiusDiameterTemplate")]
    ToyMajorMinorRadiusDiameter,
    [Template("GraphicSizeTemplate")]
    GraphicSizeDisplay,
    [Template("DimensionLabelSizeTemplate")]
    DimensionLabelSize,
    [Template("AngularDimensionRadiusTemplate")]
    AngularDimensionRadius,
    [Template("DimensionAsRadiusTemplate")]
    DimensionAsRadius,
    [Template("DimensionEndpointTemplate")]
    DimensionEndpointControls,
    /// <summary>
    /// These members already end in Template, and their attribute names equal the member names
    /// instead of adding a second suffix.
    /// </summary>
    [Template("DimensionOverrideStartOffsetTemplate")]
    DimensionOverrideStartOffsetTemplate,
    [Template("DimensionOverrideEndOffsetTemplate")]
    DimensionOverrideEndOffsetTemplate,
    [Template("XyzTemplate")]
    XyzTemplate,
    [Template("CalloutRowColumnVisibilityTemplate")]
    CalloutRowColumnVisibility,
    [Template("LockedRadiusTemplate")]
    LockedRadius,
    [Template("AllowMovementRotationTemplate")]
    AllowMovementRotationTemplate,
    [Template("QuickMeshSamplingDensityTemplate")]
    QuickMeshSamplingDensity,
    [Template("CaliperLockedRadiusTemplate")]
    CaliperLockedRadius,
    [Template("CaliperModeTemplate")]
    CaliperMode,
    /// <summary>
    /// Test1 to Test4 map one-to-one onto TestTemplate1 to TestTemplate4 and come last, so removing
    /// them renumbers nothing above.
    /// </summary>
    [Template("TestTemplate1")]
    Test1,
    [Template("TestTemplate2")]
    Test2,
    [Template("TestTemplate3")]
    Test3,
    [Template("TestTemplate4")]
    Test4,
}
