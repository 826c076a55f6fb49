#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  #region Enums
  /// <summary>
  /// Five names but only three numbers, 0, 1 and 2. A switch over this type can hold at most three
  /// case labels, because C# rejects two labels with the same constant value, such as Circular and
  /// DiametricalPerUnit.
  /// </summary>
  public enum FlatnessPerUnitShapeSymbol {
    /// <summary>
    ///First value must be zero; used as fallback value.
    /// </summary>
    [pbr::OriginalName("SQUARE_PER_UNIT")] SquarePerUnit = 0,
    /// <summary>
    /// Value 1 is also reachable as Circular, so FlatnessPerUnitShapeSymbol.Circular ==
    /// FlatnessPerUnitShapeSymbol.DiametricalPerUnit is true, and a stored 1 compares equal to
    /// either name.
    /// </summary>
    [pbr::OriginalName("DIAMETRICAL_PER_UNIT")] DiametricalPerUnit = 1,
    /// <summary>
    /// PreferredAlias = false makes this the secondary name for 1: Google.Protobuf formats value 1
    /// in JSON as "DIAMETRICAL_PER_UNIT", not "CIRCULAR". Enum.ToString on a value with two names
    /// may return either C# name, so code that branches on this type should compare values rather
    /// than strings.
    /// </summary>
    [pbr::OriginalName("CIRCULAR", PreferredAlias = false)] Circular = DiametricalPerUnit,
    /// <summary>
    /// Value 2 is paired with the Rectangular alias below in the same way that 1 is paired with
    /// Circular.
    /// </summary>
    [pbr::OriginalName("RECTANGULAR_PER_UNIT")] RectangularPerUnit = 2,
    /// <summary>
    /// Formatting value 2 as JSON yields "RECTANGULAR_PER_UNIT". This name is only an alternative
    /// spelling of the same number, so adding behaviour for Rectangular separately from
    /// RectangularPerUnit is impossible.
    /// </summary>
    [pbr::OriginalName("RECTANGULAR", PreferredAlias = false)] Rectangular = RectangularPerUnit,
  }

  /// <summary>
  ///An enum containing all possible error conditions. This should be considered non-total (developers should come up with a fallback strategy that does not require this enum to distinguish all possible errors)
  ///Note that it is assumed that valid error codes will be strictly positive (its nice for debugging purposes if null enums are interpreted as zero, which would otherwise be a valid error code)
  ///Enum value ranges:
  ///1-999 is for generic errors that are general to this library or that result from translation of errors from external providers
  ///10000+ is for ASMEY14.5-specific errors
  /// </summary>
  public enum ErrorCode {
    /// <summary>
    /// Zero is the default of any ErrorCode variable and the value read for an unset protobuf enum
    /// field. A test such as code == ErrorCode.NoError therefore treats an explicit 0 and a field
    /// that was never set as the same outcome.
    /// </summary>
    [pbr::OriginalName("NoError")] NoError = 0,
    /// <summary>
    /// The schema name keeps an underscore that the C# name drops ("InternalError_SeeErrorString"
    /// versus InternalErrorSeeErrorString). A text lookup must use the OriginalName string, while a
    /// message carries only the number 1.
    /// </summary>
    [pbr::OriginalName("InternalError_SeeErrorString")] InternalErrorSeeErrorString = 1,
    [pbr::OriginalName("NullDataProvider")] NullDataProvider = 2,
    [pbr::OriginalName("FeatureWithoutNominalShape")] FeatureWithoutNominalShape = 3,
    [pbr::OriginalName("WorkplaneNotAllowed")] WorkplaneNotAllowed = 4,
    [pbr::OriginalName("InvalidFeatureShapeType")] InvalidFeatureShapeType = 5,
    [pbr::OriginalName("FormToleranceOnFeatureWithoutSurfaceData")] FormToleranceOnFeatureWithoutSurfaceData = 6,
    /// <summary>
    /// Here the C# name reads "Anon" where the schema name reads "ANon"
    /// (CylindricityOnANonCylindricalFeature). Searching the source for the schema spelling will
    /// not find the member, though both denote 7.
    /// </summary>
    [pbr::OriginalName("CylindricityOnANonCylindricalFeature")] CylindricityOnAnonCylindricalFeature = 7,
    [pbr::OriginalName("CircularityOnANonRoundFeature")] CircularityOnAnonRoundFeature = 8,
    [pbr::OriginalName("InvalidMathType")] InvalidMathType = 9,
    [pbr::OriginalName("GarrolorConicityOnANonConicalFeature")] GarrolorConicityOnAnonConicalFeature = 10,
    /// <summary>
    /// "ID" in the schema name appears as "Id" in the C# name. The numeric value 11 is what a
    /// message carries, so renaming the C# member alone changes nothing that a peer receives.
    /// </summary>
    [pbr::OriginalName("InvalidDatumFeatureID")] InvalidDatumFeatureId = 11,
    [pbr::OriginalName("InvalidFeatureForTolerance")] InvalidFeatureForTolerance = 12,
    [pbr::OriginalName("RunoutToleranceOnFeatureWithoutSurfaceData")] RunoutToleranceOnFeatureWithoutSurfaceData = 13,
    [pbr::OriginalName("RunoutToleranceWithoutAxialDRF")] RunoutToleranceWithoutAxialDrf = 14,
    [pbr::OriginalName("RunoutToleranceOnANonConcentricFeature")] RunoutToleranceOnAnonConcentricFeature = 15,
    [pbr::OriginalName("FeaturesUsingAWorkplaneNeedAHigherPrecedenceDatum")] FeaturesUsingAworkplaneNeedAhigherPrecedenceDatum = 16,
    [pbr::OriginalName("ToleranceZoneNeedsASpecifiedDirection")] ToleranceZoneNeedsAspecifiedDirection = 17,
    [pbr::OriginalName("ToleranceZoneSpecifiedDirectionIsNonsense")] ToleranceZoneSpecifiedDirectionIsNonsense = 18,
    /// <summary>
    /// Runs of capitals are folded in the C# name: "ToleranceAtMMCOrLMCRequiresSizeTolerance"
    /// appears as ToleranceAtMmcorLmcrequiresSizeTolerance, with "MMCOr" becoming "Mmcor". Both
    /// spellings stand for 19.
    /// </summary>
    [pbr::OriginalName("ToleranceAtMMCOrLMCRequiresSizeTolerance")] ToleranceAtMmcorLmcrequiresSizeTolerance = 19,
    [pbr::OriginalName("ToleranceAtMMCOrLMCRequiresFeatureOfSize")] ToleranceAtMmcorLmcrequiresFeatureOfSize = 20,
    [pbr::OriginalName("InvalidConsideredFeatureID")] InvalidConsideredFeatureId = 21,
    [pbr::OriginalName("NoFeaturesInDatum")] NoFeaturesInDatum = 22,
    [pbr::OriginalName("TooFewPointsToFitUniquely")] TooFewPointsToFitUniquely = 23,
    [pbr::OriginalName("SurfaceInsufficientlySampledToDefineInvariant")] SurfaceInsufficientlySampledToDefineInvariant = 24,
    [pbr::OriginalName("SizeToleranceOnInvalidFeature")] SizeToleranceOnInvalidFeature = 25,
    [pbr::OriginalName("DatumAtMMBOrLMBRequiresSizeTolerance")] DatumAtMmborLmbrequiresSizeTolerance = 26,
    [pbr::OriginalName("ToleranceRequiresSurfaceDataInThisCase")] ToleranceRequiresSurfaceDataInThisCase = 27,
    [pbr::OriginalName("AutomaticSectioningIsOnlySupportedOnCylinders")] AutomaticSectioningIsOnlySupportedOnCylinders = 28,
    [pbr::OriginalName("TwoSizeTolerancesOnASingleFeature")] TwoSizeTolerancesOnAsingleFeature = 29,
    [pbr::OriginalName("ProjectedZonesAreOnlySupportedOnAxes")] ProjectedZonesAreOnlySupportedOnAxes = 30,
    /// <summary>
    /// No member has the value 31, so the numbering jumps from 30 to 32. Casting 31 to ErrorCode
    /// still compiles and runs, giving an unnamed value for which Enum.IsDefined returns false. The
    /// Google.Protobuf JSON formatter writes such a value as a bare number rather than a name.
    /// </summary>
    [pbr::OriginalName("DerivedLinesMustBePreresolved")] DerivedLinesMustBePreresolved = 32,
    [pbr::OriginalName("DerivedPointsMustBePreresolved")] DerivedPointsMustBePreresolved = 33,
    [pbr::OriginalName("PreresolvedShapesMustHaveTheSameTypeAsNominalShapes")] PreresolvedShapesMustHaveTheSameTypeAsNominalShapes = 34,
    [pbr::OriginalName("TangentPlaneModifierRequiresFullPlaneConsideredFeature")] TangentPlaneModifierRequiresFullPlaneConsideredFeature = 35,
    [pbr::OriginalName("ProfileToleranceOnFeatureWithoutSurfaceData")] ProfileToleranceOnFeatureWithoutSurfaceData = 36,
    [pbr::OriginalName("LineProfileToleranceOnFeatureNotUsingAWorkplane")] LineProfileToleranceOnFeatureNotUsingAworkplane = 37,
    [pbr::OriginalName("LineProfileOnRegularGeometricShapeMustBeCylindricalPlanarOrWidth")] LineProfileOnRegularGeometricShapeMustBeCylindricalPlanarOrWidth = 38,
    [pbr::OriginalName("ProfileOnFreeformShapeNeedsNominalSurfaceData")] ProfileOnFreeformShapeNeedsNominalSurfaceData = 39,
    [pbr::OriginalName("NominalSurfaceDataAndMeasuredSurfaceDataMustHaveSameSize")] NominalSurfaceDataAndMeasuredSurfaceDataMustHaveSameSize = 40,
    [pbr::OriginalName("SurfaceProfileToleranceOnFeatureUsingAWorkplane")] SurfaceProfileToleranceOnFeatureUsingAworkplane = 41,
    [pbr::OriginalName("SurfaceProfileOnRegularGeometricShapeMustBeCylinderSphereWidthPlaneOrCone")] SurfaceProfileOnRegularGeometricShapeMustBeCylinderSphereWidthPlaneOrCone = 42,
    [pbr::OriginalName("FeatureSurfaceDataDoesNotSectionWell")] FeatureSurfaceDataDoesNotSectionWell = 43,
    [pbr::OriginalName("CylindricalInterpolationFailed")] CylindricalInterpolationFailed = 44,
    [pbr::OriginalName("WidthInterpolationFailed")] WidthInterpolationFailed = 45,
    [pbr::OriginalName("SphericalInterpolationFailed")] SphericalInterpolationFailed = 46,
    [pbr::OriginalName("InvalidSpecificationRequiringSimultaneouslyForbiddenAndRequiredTranslation")] InvalidSpecificationRequiringSimultaneouslyForbiddenAndRequiredTranslation = 47,
    [pbr::OriginalName("DatumAtMMBOrLMBMustBeCylinderSphereOrWidth")] DatumAtMmborLmbmustBeCylinderSphereOrWidth = 48,
    [pbr::OriginalName("SpecificationRequiresAtLeastOneDatum")] SpecificationRequiresAtLeastOneDatum = 49,
    [pbr::OriginalName("DatumAtRMBMustBeCylinderWidthPlaneConeOrSphere")] DatumAtRmbmustBeCylinderWidthPlaneConeOrSphere = 50,
    [pbr::OriginalName("DatumCannotMixPreresolvedAndSurfaceDataFeatures")] DatumCannotMixPreresolvedAndSurfaceDataFeatures = 51,
    /// <summary>
    /// The C# name lowers "DRF" to "Drf" and joins it to the next word as "Drfto", while the schema
    /// name keeps "DRFTo". Both denote 52.
    /// </summary>
    [pbr::OriginalName("LineProfileNeedsDRFToConstrainTheWorkplane")] LineProfileNeedsDrftoConstrainTheWorkplane = 52,
    [pbr::OriginalName("InvalidToleranceZoneShapeSymbol")] InvalidToleranceZoneShapeSymbol = 53,
    [pbr::OriginalName("SpecifiedToleranceZonePolarOriginNotSupported")] SpecifiedToleranceZonePolarOriginNotSupported = 54,
    [pbr::OriginalName("SpecifiedToleranceZoneDirectionNotSupportedWithPolarToleranceZones")] SpecifiedToleranceZoneDirectionNotSupportedWithPolarToleranceZones = 55,
    [pbr::OriginalName("PolarToleranceZoneWithoutPolarOrigin")] PolarToleranceZoneWithoutPolarOrigin = 56,
    [pbr::OriginalName("PolarToleranceZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine")] PolarToleranceZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine = 57,
    [pbr::OriginalName("PolarToleranceZoneOnCylinderConeOrDerivedLineMustBeCompatibleWithPolarAxis")] PolarToleranceZoneOnCylinderConeOrDerivedLineMustBeCompatibleWithPolarAxis = 58,
    [pbr::OriginalName("PolarZonesCannotCenterOnPolarOrigin")] PolarZonesCannotCenterOnPolarOrigin = 59,
    [pbr::OriginalName("DiametricZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine")] DiametricZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine = 60,
    [pbr::OriginalName("SphericalDiametricZoneMustBeSphereOrDerivedPoint")] SphericalDiametricZoneMustBeSphereOrDerivedPoint = 61,
    [pbr::OriginalName("MultiFeaturePreresolvedDatumAtRMBNotSupported")] MultiFeaturePreresolvedDatumAtRmbnotSupported = 62,
    [pbr::OriginalName("GeometricTolerancesNeedAtLeastOneFeatureID")] GeometricTolerancesNeedAtLeastOneFeatureId = 63,
    [pbr::OriginalName("DatumsNeedAtLeastOneFeatureID")] DatumsNeedAtLeastOneFeatureId = 64,
    [pbr::OriginalName("PerpendicularityMustBeNominallyPerpendicularToThePrimaryDatum")] PerpendicularityMustBeNominallyPerpendicularToThePrimaryDatum = 65,
    [pbr::OriginalName("ParallelismMustBeNominallyParallelToThePrimaryDatum")] ParallelismMustBeNominallyParallelToThePrimaryDatum = 66,
    [pbr::OriginalName("OrientationMustBePlaneWidthCylinderConeOrDerivedLine")] OrientationMustBePlaneWidthCylinderConeOrDerivedLine = 67,
    [pbr::OriginalName("PlanarZoneOnAxisNeedsFullyDefinedDirectionRelativeToDRF")] PlanarZoneOnAxisNeedsFullyDefinedDirectionRelativeToDrf = 68,
    [pbr::OriginalName("ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical")] ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical = 69,
    [pbr::OriginalName("UnsupportedToleranceZoneMathType")] UnsupportedToleranceZoneMathType = 70,
    [pbr::OriginalName("PreresolvedRMBDatumsFollowingMMBOrLMBDatumsAreNotSupported")] PreresolvedRmbdatumsFollowingMmborLmbdatumsAreNotSupported = 71,
    /// <summary>
    /// The numbering skips 72 between 71 and 73. As with 31, an incoming 72 casts to an ErrorCode
    /// with no name.
    /// </summary>
    [pbr::OriginalName("ConsideredFeatureCombinationMustBePatternCompatible")] ConsideredFeatureCombinationMustBePatternCompatible = 73,
    [pbr::OriginalName("RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDRF")] RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDrf = 74,
    [pbr::OriginalName("WorkplaneNotAllowedWithSphericalToleranceZones")] WorkplaneNotAllowedWithSphericalToleranceZones = 75,
    [pbr::OriginalName("InvalidDatumCustomization")] InvalidDatumCustomization = 76,
    [pbr::OriginalName("SizeToleranceWithNeitherSurfaceDataNorResolvedShape")] SizeToleranceWithNeitherSurfaceDataNorResolvedShape = 77,
    [pbr::OriginalName("DatumFeatureWithNeitherSurfaceDataNorResolvedShape")] DatumFeatureWithNeitherSurfaceDataNorResolvedShape = 78,
    [pbr::OriginalName("FeatureIDsMustNotBeZero")] FeatureIdsMustNotBeZero = 79,
    [pbr::OriginalName("DatumIDsMustNotBeZero")] DatumIdsMustNotBeZero = 80,
    [pbr::OriginalName("ToleranceIDsMustNotBeZero")] ToleranceIdsMustNotBeZero = 81,
    [pbr::OriginalName("ToleranceIDsMustNotRepeat")] ToleranceIdsMustNotRepeat = 82,
    [pbr::OriginalName("DatumCustomizationMayNotBeCombinedWithMMBOrLMB")] DatumCustomizationMayNotBeCombinedWithMmborLmb = 83,
    [pbr::OriginalName("MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes")] MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes = 84,
    /// <summary>
    /// The numbering skips 85 between 84 and 86, so 85 has no member here.
    /// </summary>
    [pbr::OriginalName("SpecificationRequiresFullyConstrainedToleranceZone")] SpecificationRequiresFullyConstrainedToleranceZone = 86,
    [pbr::OriginalName("DatumAtRMBDoesNotConstrainAnyDegreesOfFreedom")] DatumAtRmbdoesNotConstrainAnyDegreesOfFreedom = 87,
    [pbr::OriginalName("SpecificationRequiresNoModifiersOnDatums")] SpecificationRequiresNoModifiersOnDatums = 88,
    /// <summary>
    /// The numbering skips 89 between 88 and 90.
    /// </summary>
    [pbr::OriginalName("DynamicProfileCannotBeCombinedWithUnequalDisposition")] DynamicProfileCannotBeCombinedWithUnequalDisposition = 90,
    [pbr::OriginalName("MinMaxFitWithTooManyPoints")] MinMaxFitWithTooManyPoints = 91,
    [pbr::OriginalName("ConstrainedL2FitWithTooManyPoints")] ConstrainedL2FitWithTooManyPoints = 92,
    [pbr::OriginalName("FitWithTooManyConstraints")] FitWithTooManyConstraints = 93,
    [pbr::OriginalName("AxisStraightnessMustBeCylinderConeOrDerivedLine")] AxisStraightnessMustBeCylinderConeOrDerivedLine = 94,
    [pbr::OriginalName("AxisStraightnessOn2DFeatureDoesNotMakeSense")] AxisStraightnessOn2DfeatureDoesNotMakeSense = 95,
    [pbr::OriginalName("AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids")] AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids = 96,
    [pbr::OriginalName("AxisStraightnessOnDerivedLineMustBeRFS")] AxisStraightnessOnDerivedLineMustBeRfs = 97,
    [pbr::OriginalName("AxisStraightnessOnConeMustBeRFS")] AxisStraightnessOnConeMustBeRfs = 98,
    /// <summary>
    /// The numbering skips 99 between 98 and 100. From here, 100, 101 and 102 follow in sequence.
    /// </summary>
    [pbr::OriginalName("SurfaceStraightnessMustBeRFS")] SurfaceStraightnessMustBeRfs = 100,
    [pbr::OriginalName("FlatnessRequiresPlane")] FlatnessRequiresPlane = 101,
    [pbr::OriginalName("FlatnessOnPlanesMustBeRFS")] FlatnessOnPlanesMustBeRfs = 102,
    [pbr::OriginalName("ConcentricityRequiresFeaturesConcentricWithTheDRFAccordingToTheToleranceZoneShapeSymbol")] ConcentricityRequiresFeaturesConcentricWithTheDrfaccordingToTheToleranceZoneShapeSymbol = 103,
    [pbr::OriginalName("LineProfilePerUnitRequiresFreeform2DLineOr2DCircle")] LineProfilePerUnitRequiresFreeform2DlineOr2Dcircle = 104,
    [pbr::OriginalName("InvalidPerUnitExtent")] InvalidPerUnitExtent = 105,
    [pbr::OriginalName("InsufficientPointDensityForPerUnitTolerance")] InsufficientPointDensityForPerUnitTolerance = 106,
    [pbr::OriginalName("SymmetryRequireFeaturesSymmetricWithTheDRF")] SymmetryRequireFeaturesSymmetricWithTheDrf = 107,
    [pbr::OriginalName("ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame")] ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame = 108,
    [pbr::OriginalName("FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane")] FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane = 109,
    /// <summary>
    /// The numbering skips 110 between 109 and 111. After this gap the values run without break up
    /// to 137.
    /// </summary>
    [pbr::OriginalName("PreresolvedShapesCannotHaveSurfaceData")] PreresolvedShapesCannotHaveSurfaceData = 111,
    [pbr::OriginalName("CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc")] CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc = 112,
    [pbr::OriginalName("DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAPlane")] DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAplane = 113,
    [pbr::OriginalName("NominalShapeNeedsCenter")] NominalShapeNeedsCenter = 114,
    [pbr::OriginalName("NominalShapeNeedsAxisVector")] NominalShapeNeedsAxisVector = 115,
    [pbr::OriginalName("NominalShapeNeedsStrictlyPositiveSize")] NominalShapeNeedsStrictlyPositiveSize = 116,
    [pbr::OriginalName("NominalShapeNeedsStrictlyPositiveAngle")] NominalShapeNeedsStrictlyPositiveAngle = 117,
    [pbr::OriginalName("NominalShapeNeedsNonnegativeLength")] NominalShapeNeedsNonnegativeLength = 118,
    [pbr::OriginalName("NominalShapeAxisVectorNeedsToBeNormalized")] NominalShapeAxisVectorNeedsToBeNormalized = 119,
    [pbr::OriginalName("NominalShapeNeedsSurfaceNormal")] NominalShapeNeedsSurfaceNormal = 120,
    [pbr::OriginalName("NominalShapeNeedsZHat")] NominalShapeNeedsZhat = 121,
    [pbr::OriginalName("NominalShapeSurfaceNormalNeedsToBeNormalized")] NominalShapeSurfaceNormalNeedsToBeNormalized = 122,
    [pbr::OriginalName("NominalShapeZHatNeedsToBeNormalized")] NominalShapeZhatNeedsToBeNormalized = 123,
    [pbr::OriginalName("NominalShapeSurfaceNormalAndZHatNeedToBeOrthogonal")] NominalShapeSurfaceNormalAndZhatNeedToBeOrthogonal = 124,
    [pbr::OriginalName("CylinderNeedsMoreDataThanOneCrossSection")] CylinderNeedsMoreDataThanOneCrossSection = 125,
    [pbr::OriginalName("InsufficientSizeTolerance")] InsufficientSizeTolerance = 126,
    [pbr::OriginalName("DerivedPlanesMustBePreresolved")] DerivedPlanesMustBePreresolved = 127,
    [pbr::OriginalName("FlatnessPerUnitNeedsValidDirection")] FlatnessPerUnitNeedsValidDirection = 128,
    [pbr::OriginalName("SurfaceStraightnessOnPlanesNeedsAWorkplaneOrAViewSurfaceNormal")] SurfaceStraightnessOnPlanesNeedsAworkplaneOrAviewSurfaceNormal = 129,
    [pbr::OriginalName("ViewSurfaceNormalOnlyMakesSenseForSurfaceStraightnessOnPlanes")] ViewSurfaceNormalOnlyMakesSenseForSurfaceStraightnessOnPlanes = 130,
    [pbr::OriginalName("SurfaceStraightnessMustBeOnPlaneConeOrCylinder")] SurfaceStraightnessMustBeOnPlaneConeOrCylinder = 131,
    [pbr::OriginalName("ViewSurfaceNormalsMustBePerpendicularToSurface")] ViewSurfaceNormalsMustBePerpendicularToSurface = 132,
    [pbr::OriginalName("ItDoesNotMakeSenseToConstructAxialSectionsOfACylinderOrConeWithAWorkplane")] ItDoesNotMakeSenseToConstructAxialSectionsOfAcylinderOrConeWithAworkplane = 133,
    [pbr::OriginalName("TooFewPointsForStraightnessEvaluation")] TooFewPointsForStraightnessEvaluation = 134,
    [pbr::OriginalName("NominalShapeNeedsAnAngleFromAxisToSurfaceStrictlyLessThanPiOverTwo")] NominalShapeNeedsAnAngleFromAxisToSurfaceStrictlyLessThanPiOverTwo = 135,
    [pbr::OriginalName("NominalShapeNeedsOuterType")] NominalShapeNeedsOuterType = 136,
    /// <summary>
    /// At 137, this is the highest of the low-numbered codes. The next member jumps to 10000, so
    /// any value from 138 to 9999 cast to ErrorCode has no name.
    /// </summary>
    [pbr::OriginalName("UnequallyDisposedValueIsNonZeroButUnequallyDisposedIsFalse")] UnequallyDisposedValueIsNonZeroButUnequallyDisposedIsFalse = 137,
    /// <summary>
    /// The block starting here is numbered densely from 10000 to 10019 with no gaps. A check such
    /// as code &gt;= 10000 splits it from the members above, whose highest value is 137.
    /// </summary>
    [pbr::OriginalName("DatumFeaturesOfSizeWithoutSizeTolerance")] DatumFeaturesOfSizeWithoutSizeTolerance = 10000,
    [pbr::OriginalName("CircularElementsLocalSizeInterpretationOnNonCylindricalFeature")] CircularElementsLocalSizeInterpretationOnNonCylindricalFeature = 10001,
    [pbr::OriginalName("DatumConeMustBeAxisOnlyOrVectorOnly")] DatumConeMustBeAxisOnlyOrVectorOnly = 10002,
    [pbr::OriginalName("UnenumeratedLocalSizeInterpretation")] UnenumeratedLocalSizeInterpretation = 10003,
    [pbr::OriginalName("CustomizedDatumReferenceFramesMayNotBeCombinedWithCompositeTolerances")] CustomizedDatumReferenceFramesMayNotBeCombinedWithCompositeTolerances = 10004,
    /// <summary>
    /// The C# name lowers the capital runs of "XHatYHatAndZHat" to "XhatYhatAndZhat". Text handling
    /// must use the schema spelling, while the number 10005 is what a message carries.
    /// </summary>
    [pbr::OriginalName("XHatYHatAndZHatMustBeOrthonormalAndRightHanded")] XhatYhatAndZhatMustBeOrthonormalAndRightHanded = 10005,
    [pbr::OriginalName("TranslationModifierWhenItDoesNotMakeSense")] TranslationModifierWhenItDoesNotMakeSense = 10006,
    [pbr::OriginalName("SymmetryRequiresWidthFeaturesWithSurfaceData")] SymmetryRequiresWidthFeaturesWithSurfaceData = 10007,
    [pbr::OriginalName("ConcentricityRequiresCylindricalOrSphericalFeaturesWithSurfaceData")] ConcentricityRequiresCylindricalOrSphericalFeaturesWithSurfaceData = 10008,
    [pbr::OriginalName("CompositePositionToleranceForSingleFeatureIsMeaningless")] CompositePositionToleranceForSingleFeatureIsMeaningless = 10009,
    [pbr::OriginalName("AxisStraightnessRequiresAtLeast3PointsInDerivedMedianLine")] AxisStraightnessRequiresAtLeast3PointsInDerivedMedianLine = 10010,
    [pbr::OriginalName("NoAxisStraightnessUnitsFoundWithAtLeast3PointsInDerivedMedianLine")] NoAxisStraightnessUnitsFoundWithAtLeast3PointsInDerivedMedianLine = 10011,
    /// <summary>
    /// Codes 10012 to 10016 carry edition years in their names. Changing one of their numbers
    /// changes what is read from and written to messages. Renaming the C# member while keeping
    /// OriginalName changes neither the binary form nor the JSON text.
    /// </summary>
    [pbr::OriginalName("UnequallyDisposedModifierNotSupportedInAsme1994")] UnequallyDisposedModifierNotSupportedInAsme1994 = 10012,
    [pbr::OriginalName("OutsideOrInsideMaterialTolerancesOnlySupportedInAsme1994")] OutsideOrInsideMaterialTolerancesOnlySupportedInAsme1994 = 10013,
    [pbr::OriginalName("MaterialToleranceMustBeNonNegative")] MaterialToleranceMustBeNonNegative = 10014,
    [pbr::OriginalName("MaterialToleranceMustNotExceedToleranceValue")] MaterialToleranceMustNotExceedToleranceValue = 10015,
    /// <summary>
    /// 10016 is the last member before the comment below; the values continue straight on to 10017.
    /// </summary>
    [pbr::OriginalName("OutsideAndInsideMaterialTolerancesMustNotBothBeSet")] OutsideAndInsideMaterialTolerancesMustNotBothBeSet = 10016,
    // ASME2018-specific error codes
    [pbr::OriginalName("ToleranceTypeNotSupportedInAsme2018")] ToleranceTypeNotSupportedInAsme2018 = 10017,
    /// <summary>
    /// Together with 10017, these members extend the dense block to 10019, the highest value
    /// anywhere in ErrorCode.
    /// </summary>
    [pbr::OriginalName("DynamicProfileModifierOnlyAllowedInAsme2018OrLater")] DynamicProfileModifierOnlyAllowedInAsme2018OrLater = 10018,
    [pbr::OriginalName("DatumCustomizationOnlyAllowedInAsme2009OrLater")] DatumCustomizationOnlyAllowedInAsme2009OrLater = 10019,
  }

  /// <summary>
  /// Three numbers carry seven names: 0 has three names, and 1 and 2 have two each. Only
  /// RegardlessOfMaterial, MaximumMaterial and LeastMaterial are preferred, so those are the names
  /// the JSON formatter writes.
  /// </summary>
  public enum MaterialModifier {
    /// <summary>
    /// Zero is the default, so an unset protobuf field or a default MaterialModifier variable reads
    /// as RegardlessOfMaterial. Because MmUnknown and None below share 0, a test such as modifier
    /// == MaterialModifier.MmUnknown is also true for RegardlessOfMaterial.
    /// </summary>
    [pbr::OriginalName("RegardlessOfMaterial")] RegardlessOfMaterial = 0,
    [pbr::OriginalName("MmUnknown", PreferredAlias = false)] MmUnknown = RegardlessOfMaterial,
    /// <summary>
    /// None is an ordinary member equal to 0, not a null. It cannot express "no modifier given"
    /// apart from RegardlessOfMaterial, because the two are the same value.
    /// </summary>
    [pbr::OriginalName("None", PreferredAlias = false)] None = RegardlessOfMaterial,
    /// <summary>
    /// Value 1. Its C# name matches its schema name, and it is the name that JSON formatting writes
    /// for 1.
    /// </summary>
    [pbr::OriginalName("MaximumMaterial")] MaximumMaterial = 1,
    /// <summary>
    /// Mmc is a non-preferred alias for 1, so a switch may contain case MaximumMaterial or case
    /// Mmc, but not both.
    /// </summary>
    [pbr::OriginalName("Mmc", PreferredAlias = false)] Mmc = MaximumMaterial,
    /// <summary>
    /// Value 2. Its C# name matches its schema name, and it is the preferred name for that number.
    /// </summary>
    [pbr::OriginalName("LeastMaterial")] LeastMaterial = 2,
    /// <summary>
    /// Lmc aliases 2 just as Mmc aliases 1. JSON formatting writes "LeastMaterial", and the two
    /// names compare equal.
    /// </summary>
    [pbr::OriginalName("Lmc", PreferredAlias = false)] Lmc = LeastMaterial,
  }

  #endregion

}

#endregion Designer generated code
