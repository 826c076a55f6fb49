/*
 * Enumerates numeric result codes: NoError at zero, then one member for each way a request about
 * features, datums, tolerances, fits or nominal shapes can be rejected, judging by the names. The
 * alias pbr stands for Google.Protobuf.Reflection, so each member can carry an OriginalName
 * attribute that records its spelling in the Protocol Buffers schema. The protobuf runtime reads
 * that attribute, for example when formatting JSON, while C# code sees the member names. The
 * values form two blocks, 0 through 137 and 20000 through 20036, and some numbers inside each
 * block have no member.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Garrolor.GDT.ISOGPS {

  /// <summary>
  /// The enum is backed by int, so an ErrorCode can hold any int, including one that matches no
  /// member here. A switch over it therefore needs a default branch, and Enum.IsDefined is the way
  /// to tell a named code from an unnamed one. default(ErrorCode) is NoError, because that member
  /// is zero.
  /// </summary>
  public enum ErrorCode {
    /// <summary>
    /// Zero is both the success value and the value of any ErrorCode field that was never set. In
    /// proto3 a field holding the zero enum value is not written to the wire, so a message
    /// reporting success carries no error bytes at all, and reading it back still gives NoError.
    /// </summary>
    [pbr::OriginalName("NoError")] NoError = 0,
    /// <summary>
    /// The schema name points to a separate error string for the details. The enum holds only the
    /// number, so code that receives 1 gets no text from this type.
    /// </summary>
    [pbr::OriginalName("InternalError_SeeErrorString")] InternalErrorSeeErrorString = 1,
    [pbr::OriginalName("NullDataProvider")] NullDataProvider = 2,
    [pbr::OriginalName("FeatureWithoutNominalShape")] FeatureWithoutNominalShape = 3,
    [pbr::OriginalName("WorkplaneNotAllowed")] WorkplaneNotAllowed = 4,
    [pbr::OriginalName("InvalidFeatureShapeType")] InvalidFeatureShapeType = 5,
    [pbr::OriginalName("FormToleranceOnFeatureWithoutSurfaceData")] FormToleranceOnFeatureWithoutSurfaceData = 6,
    /// <summary>
    /// The C# names often differ in casing from the schema names given in OriginalName. Here "ANon"
    /// became "Anon", and elsewhere "ID" became "Id" and "DRF" became "Drf". Enum.Parse and
    /// ToString use the C# form, while protobuf JSON uses the attribute string, so any string
    /// comparison has to pick one spelling.
    /// </summary>
    [pbr::OriginalName("CylindricityOnANonCylindricalFeature")] CylindricityOnAnonCylindricalFeature = 7,
    [pbr::OriginalName("CircularityOnANonRoundFeature")] CircularityOnAnonRoundFeature = 8,
    [pbr::OriginalName("InvalidMathType")] InvalidMathType = 9,
    [pbr::OriginalName("GarrolorConicityOnANonConicalFeature")] GarrolorConicityOnAnonConicalFeature = 10,
    [pbr::OriginalName("InvalidDatumFeatureID")] InvalidDatumFeatureId = 11,
    [pbr::OriginalName("InvalidFeatureForTolerance")] InvalidFeatureForTolerance = 12,
    [pbr::OriginalName("RunoutToleranceOnFeatureWithoutSurfaceData")] RunoutToleranceOnFeatureWithoutSurfaceData = 13,
    [pbr::OriginalName("RunoutToleranceWithoutAxialDRF")] RunoutToleranceWithoutAxialDrf = 14,
    [pbr::OriginalName("RunoutToleranceOnANonConcentricFeature")] RunoutToleranceOnAnonConcentricFeature = 15,
    /// <summary>
    /// Worked example of the renaming: "FeaturesUsingAWorkplaneNeedAHigherPrecedenceDatum" became
    /// "FeaturesUsingAworkplaneNeedAhigherPrecedenceDatum". Each capital that followed a one-letter
    /// word was lowered. Searching the source for the schema spelling therefore finds only the
    /// attribute, not the member.
    /// </summary>
    [pbr::OriginalName("FeaturesUsingAWorkplaneNeedAHigherPrecedenceDatum")] FeaturesUsingAworkplaneNeedAhigherPrecedenceDatum = 16,
    [pbr::OriginalName("ToleranceZoneNeedsASpecifiedDirection")] ToleranceZoneNeedsAspecifiedDirection = 17,
    [pbr::OriginalName("ToleranceZoneSpecifiedDirectionIsNonsense")] ToleranceZoneSpecifiedDirectionIsNonsense = 18,
    /// <summary>
    /// Runs of capitals are merged with the following word as well: "ToleranceAtMMCOrLMCRequires"
    /// appears as "ToleranceAtMmcorLmcrequires". Members 19 and 20 differ only in their last word,
    /// so a table from codes to messages must keep them apart by number rather than by a prefix of
    /// the name.
    /// </summary>
    [pbr::OriginalName("ToleranceAtMMCOrLMCRequiresSizeTolerance")] ToleranceAtMmcorLmcrequiresSizeTolerance = 19,
    [pbr::OriginalName("ToleranceAtMMCOrLMCRequiresFeatureOfSize")] ToleranceAtMmcorLmcrequiresFeatureOfSize = 20,
    [pbr::OriginalName("InvalidConsideredFeatureID")] InvalidConsideredFeatureId = 21,
    [pbr::OriginalName("NoFeaturesInDatum")] NoFeaturesInDatum = 22,
    /// <summary>
    /// Several codes report too few points for different checks: 23 here, 134 for straightness, and
    /// 20035 and 20036 for the extracted median line. A caller that groups "not enough data" errors
    /// has to list all of them by number.
    /// </summary>
    [pbr::OriginalName("TooFewPointsToFitUniquely")] TooFewPointsToFitUniquely = 23,
    [pbr::OriginalName("SurfaceInsufficientlySampledToDefineInvariant")] SurfaceInsufficientlySampledToDefineInvariant = 24,
    [pbr::OriginalName("SizeToleranceOnInvalidFeature")] SizeToleranceOnInvalidFeature = 25,
    [pbr::OriginalName("DatumAtMMBOrLMBRequiresSizeTolerance")] DatumAtMmborLmbrequiresSizeTolerance = 26,
    [pbr::OriginalName("ToleranceRequiresSurfaceDataInThisCase")] ToleranceRequiresSurfaceDataInThisCase = 27,
    [pbr::OriginalName("AutomaticSectioningIsOnlySupportedOnCylinders")] AutomaticSectioningIsOnlySupportedOnCylinders = 28,
    [pbr::OriginalName("TwoSizeTolerancesOnASingleFeature")] TwoSizeTolerancesOnAsingleFeature = 29,
    [pbr::OriginalName("ProjectedZonesAreOnlySupportedOnAxes")] ProjectedZonesAreOnlySupportedOnAxes = 30,
    /// <summary>
    /// No member has the value 31. Casting 31 to ErrorCode gives an unnamed value whose ToString is
    /// "31". The same holds for 72, 85, 89, 99, 110 and 20018 through 20020, so a loop from the
    /// lowest to the highest value does not visit only named codes; Enum.GetValues lists just the
    /// named ones.
    /// </summary>
    [pbr::OriginalName("DerivedLinesMustBePreresolved")] DerivedLinesMustBePreresolved = 32,
    [pbr::OriginalName("DerivedPointsMustBePreresolved")] DerivedPointsMustBePreresolved = 33,
    /// <summary>
    /// Codes 32 through 34 concern preresolved shapes. 32 and 33 say which derived kinds must
    /// arrive preresolved, 127 adds derived planes later in the list, and 111 forbids surface data
    /// on preresolved shapes.
    /// </summary>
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
    /// <summary>
    /// Codes 54 through 59 form a group about polar tolerance zones, checked against the polar
    /// origin, the zone direction and the feature type. 60 and 61 follow with the matching limits
    /// for diametric and spherical diametric zones.
    /// </summary>
    [pbr::OriginalName("DatumCannotMixPreresolvedAndSurfaceDataFeatures")] DatumCannotMixPreresolvedAndSurfaceDataFeatures = 51,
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
    /// <summary>
    /// This code covers a set of tolerances marked as simultaneous whose zone math types differ. 70
    /// reports a math type that is not supported at all, and 9 an invalid one.
    /// </summary>
    [pbr::OriginalName("ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical")] ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical = 69,
    [pbr::OriginalName("UnsupportedToleranceZoneMathType")] UnsupportedToleranceZoneMathType = 70,
    [pbr::OriginalName("PreresolvedRMBDatumsFollowingMMBOrLMBDatumsAreNotSupported")] PreresolvedRmbdatumsFollowingMmborLmbdatumsAreNotSupported = 71,
    [pbr::OriginalName("ConsideredFeatureCombinationMustBePatternCompatible")] ConsideredFeatureCombinationMustBePatternCompatible = 73,
    [pbr::OriginalName("RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDRF")] RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDrf = 74,
    [pbr::OriginalName("WorkplaneNotAllowedWithSphericalToleranceZones")] WorkplaneNotAllowedWithSphericalToleranceZones = 75,
    [pbr::OriginalName("InvalidDatumCustomization")] InvalidDatumCustomization = 76,
    [pbr::OriginalName("SizeToleranceWithNeitherSurfaceDataNorResolvedShape")] SizeToleranceWithNeitherSurfaceDataNorResolvedShape = 77,
    [pbr::OriginalName("DatumFeatureWithNeitherSurfaceDataNorResolvedShape")] DatumFeatureWithNeitherSurfaceDataNorResolvedShape = 78,
    /// <summary>
    /// Codes 79 through 81 reject a zero identifier for features, datums and tolerances
    /// respectively. Among these members only tolerances have a code for repeated identifiers, 82.
    /// </summary>
    [pbr::OriginalName("FeatureIDsMustNotBeZero")] FeatureIdsMustNotBeZero = 79,
    [pbr::OriginalName("DatumIDsMustNotBeZero")] DatumIdsMustNotBeZero = 80,
    [pbr::OriginalName("ToleranceIDsMustNotBeZero")] ToleranceIdsMustNotBeZero = 81,
    [pbr::OriginalName("ToleranceIDsMustNotRepeat")] ToleranceIdsMustNotRepeat = 82,
    [pbr::OriginalName("DatumCustomizationMayNotBeCombinedWithMMBOrLMB")] DatumCustomizationMayNotBeCombinedWithMmborLmb = 83,
    [pbr::OriginalName("MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes")] MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes = 84,
    [pbr::OriginalName("SpecificationRequiresFullyConstrainedToleranceZone")] SpecificationRequiresFullyConstrainedToleranceZone = 86,
    [pbr::OriginalName("DatumAtRMBDoesNotConstrainAnyDegreesOfFreedom")] DatumAtRmbdoesNotConstrainAnyDegreesOfFreedom = 87,
    [pbr::OriginalName("SpecificationRequiresNoModifiersOnDatums")] SpecificationRequiresNoModifiersOnDatums = 88,
    [pbr::OriginalName("DynamicProfileCannotBeCombinedWithUnequalDisposition")] DynamicProfileCannotBeCombinedWithUnequalDisposition = 90,
    /// <summary>
    /// Codes 91 through 93 describe limits of a fit's input size, either too many points or too
    /// many constraints, rather than a fault in the specification itself.
    /// </summary>
    [pbr::OriginalName("MinMaxFitWithTooManyPoints")] MinMaxFitWithTooManyPoints = 91,
    [pbr::OriginalName("ConstrainedL2FitWithTooManyPoints")] ConstrainedL2FitWithTooManyPoints = 92,
    [pbr::OriginalName("FitWithTooManyConstraints")] FitWithTooManyConstraints = 93,
    /// <summary>
    /// Codes 94 through 98 all concern axis straightness, covering the feature type, 2D features,
    /// the need for preresolved centroids, and the requirement to be RFS on derived lines and
    /// cones. Surface straightness continues at 100 and again at 129 through 134.
    /// </summary>
    [pbr::OriginalName("AxisStraightnessMustBeCylinderConeOrDerivedLine")] AxisStraightnessMustBeCylinderConeOrDerivedLine = 94,
    [pbr::OriginalName("AxisStraightnessOn2DFeatureDoesNotMakeSense")] AxisStraightnessOn2DfeatureDoesNotMakeSense = 95,
    [pbr::OriginalName("AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids")] AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids = 96,
    [pbr::OriginalName("AxisStraightnessOnDerivedLineMustBeRFS")] AxisStraightnessOnDerivedLineMustBeRfs = 97,
    [pbr::OriginalName("AxisStraightnessOnConeMustBeRFS")] AxisStraightnessOnConeMustBeRfs = 98,
    [pbr::OriginalName("SurfaceStraightnessMustBeRFS")] SurfaceStraightnessMustBeRfs = 100,
    /// <summary>
    /// Codes 101 and 102 split flatness into two checks: the feature must be a plane, and on planes
    /// the tolerance must be RFS. 128 adds the per-unit case, which needs a valid direction.
    /// </summary>
    [pbr::OriginalName("FlatnessRequiresPlane")] FlatnessRequiresPlane = 101,
    [pbr::OriginalName("FlatnessOnPlanesMustBeRFS")] FlatnessOnPlanesMustBeRfs = 102,
    [pbr::OriginalName("ConcentricityRequiresFeaturesConcentricWithTheDRFAccordingToTheToleranceZoneShapeSymbol")] ConcentricityRequiresFeaturesConcentricWithTheDrfaccordingToTheToleranceZoneShapeSymbol = 103,
    [pbr::OriginalName("LineProfilePerUnitRequiresFreeform2DLineOr2DCircle")] LineProfilePerUnitRequiresFreeform2DlineOr2Dcircle = 104,
    [pbr::OriginalName("InvalidPerUnitExtent")] InvalidPerUnitExtent = 105,
    [pbr::OriginalName("InsufficientPointDensityForPerUnitTolerance")] InsufficientPointDensityForPerUnitTolerance = 106,
    [pbr::OriginalName("SymmetryRequireFeaturesSymmetricWithTheDRF")] SymmetryRequireFeaturesSymmetricWithTheDrf = 107,
    [pbr::OriginalName("ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame")] ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame = 108,
    [pbr::OriginalName("FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane")] FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane = 109,
    [pbr::OriginalName("PreresolvedShapesCannotHaveSurfaceData")] PreresolvedShapesCannotHaveSurfaceData = 111,
    [pbr::OriginalName("CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc")] CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc = 112,
    [pbr::OriginalName("DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAPlane")] DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAplane = 113,
    /// <summary>
    /// Codes 114 through 124, together with 135 and 136, each name one property of a nominal shape
    /// that is absent, not normalized, not orthogonal or out of range. The range rules are visible
    /// in the names: size and angle must be strictly positive, length nonnegative, and the
    /// axis-to-surface angle strictly less than pi over two.
    /// </summary>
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
    /// <summary>
    /// This code rejects a cylinder whose data amounts to one cross section. The next member, 126,
    /// is a separate check on the size tolerance value.
    /// </summary>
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
    /// This is the highest value in the low block; the next member jumps to 20000. A range test
    /// such as code &lt;= 137 separates the blocks, but it does not cover every member.
    /// </summary>
    [pbr::OriginalName("UnequallyDisposedValueIsNonZeroButUnequallyDisposedIsFalse")] UnequallyDisposedValueIsNonZeroButUnequallyDisposedIsFalse = 137,
    /// <summary>
    /// The second block starts here, and its names use ISO size and modifier terms, such as
    /// tolerance codes, lower and upper size specification operators, SR and CZ, kept as written.
    /// For the shown members a value of 20000 or more always belongs to this block.
    /// </summary>
    [pbr::OriginalName("InvalidISOToleranceCode")] InvalidIsotoleranceCode = 20000,
    [pbr::OriginalName("LowerSizeSpecificationOperatorIsInvalid")] LowerSizeSpecificationOperatorIsInvalid = 20001,
    [pbr::OriginalName("UpperSizeSpecificationOperatorIsInvalid")] UpperSizeSpecificationOperatorIsInvalid = 20002,
    /// <summary>
    /// Codes 20003 through 20006 all reject the SR modifier. Each one names a different place in
    /// the size specification where it appeared: with a nominal size, with a lower boundary, with
    /// an upper operator, or inside the upper size definition.
    /// </summary>
    [pbr::OriginalName("SRModifierWithNominalSize")] SrmodifierWithNominalSize = 20003,
    [pbr::OriginalName("SRModifierWithLowerBoundary")] SrmodifierWithLowerBoundary = 20004,
    [pbr::OriginalName("SRModifierWithUpperSizeSpecificationOperator")] SrmodifierWithUpperSizeSpecificationOperator = 20005,
    [pbr::OriginalName("SRModifierInsideUpperSizeDefinition")] SrmodifierInsideUpperSizeDefinition = 20006,
    [pbr::OriginalName("SectionSizeOn3DWidthIsNotCurrentlySupported")] SectionSizeOn3DwidthIsNotCurrentlySupported = 20007,
    /// <summary>
    /// Codes 20008 and 20009 are both rules on the upper size specification operator. It may not be
    /// combined with the envelope requirement, and it may not appear unless a lower operator is
    /// also given.
    /// </summary>
    [pbr::OriginalName("EnvelopeRequirementWithUpperSizeSpecificationOperator")] EnvelopeRequirementWithUpperSizeSpecificationOperator = 20008,
    [pbr::OriginalName("UpperSizeSpecificationOperatorWithoutLowerOperator")] UpperSizeSpecificationOperatorWithoutLowerOperator = 20009,
    [pbr::OriginalName("CircumferenceDiameterOnNonCircularFeature")] CircumferenceDiameterOnNonCircularFeature = 20010,
    [pbr::OriginalName("AreaDiameterOnNonCircularFeature")] AreaDiameterOnNonCircularFeature = 20011,
    [pbr::OriginalName("VolumeDiameterOnNonCylindricalFeature")] VolumeDiameterOnNonCylindricalFeature = 20012,
    /// <summary>
    /// Codes 20013 through 20015 form a three-step check on the direction feature: circularity
    /// needs one, the kind given may be unsupported, or the one given may be invalid.
    /// </summary>
    [pbr::OriginalName("CircularityNeedsADirectionFeature")] CircularityNeedsAdirectionFeature = 20013,
    [pbr::OriginalName("DirectionFeatureIsUnsupported")] DirectionFeatureIsUnsupported = 20014,
    [pbr::OriginalName("DirectionFeatureIsInvalid")] DirectionFeatureIsInvalid = 20015,
    [pbr::OriginalName("MultiFeaturePositionOrProfileOnlySupportsCZ")] MultiFeaturePositionOrProfileOnlySupportsCz = 20016,
    [pbr::OriginalName("UnsupportedAssociationModifier")] UnsupportedAssociationModifier = 20017,
    /// <summary>
    /// Codes 20021 through 20024 report modifiers that are not supported, one code each for
    /// tolerance zones and for datum filtration, association and customization. 20017 covers
    /// association modifiers outside datums.
    /// </summary>
    [pbr::OriginalName("UnsupportedToleranceZoneModifiers")] UnsupportedToleranceZoneModifiers = 20021,
    [pbr::OriginalName("UnsupportedDatumFiltrationModifiers")] UnsupportedDatumFiltrationModifiers = 20022,
    [pbr::OriginalName("UnsupportedDatumAssociationModifiers")] UnsupportedDatumAssociationModifiers = 20023,
    [pbr::OriginalName("UnsupportedDatumCustomizationModifiers")] UnsupportedDatumCustomizationModifiers = 20024,
    [pbr::OriginalName("UnsupportedSizeOperatorForComputingBonus")] UnsupportedSizeOperatorForComputingBonus = 20025,
    [pbr::OriginalName("DerivedMedianFeatureTolerancesMustBeRFS")] DerivedMedianFeatureTolerancesMustBeRfs = 20026,
    [pbr::OriginalName("ProjectedZonesMustHaveAnAssociationModifier")] ProjectedZonesMustHaveAnAssociationModifier = 20027,
    [pbr::OriginalName("SymmetryRequiresWidthOrPlaneFeatures")] SymmetryRequiresWidthOrPlaneFeatures = 20028,
    [pbr::OriginalName("ConcentricityRequiresCylindricalConicalSphericalDerivedPointOrDerivedLineFeatures")] ConcentricityRequiresCylindricalConicalSphericalDerivedPointOrDerivedLineFeatures = 20029,
    [pbr::OriginalName("CombinedZoneModifierForASingleFeatureIsMeaningless")] CombinedZoneModifierForAsingleFeatureIsMeaningless = 20030,
    /// <summary>
    /// Codes 20031 through 20034 all concern the orientation plane indicator: a meaningless
    /// direction, an unsupported feature type, a datum count other than exactly one, and an
    /// unsupported modifier.
    /// </summary>
    [pbr::OriginalName("OrientationPlaneIndicatorSpecifiesMeaninglessDirection")] OrientationPlaneIndicatorSpecifiesMeaninglessDirection = 20031,
    [pbr::OriginalName("UnsupportedFeatureTypeForOrientationPlaneIndicator")] UnsupportedFeatureTypeForOrientationPlaneIndicator = 20032,
    [pbr::OriginalName("OrientationPlaneIndicatorRequiresExactlyOneDatumFeature")] OrientationPlaneIndicatorRequiresExactlyOneDatumFeature = 20033,
    [pbr::OriginalName("UnsupportedModifierInOrientationPlaneIndicator")] UnsupportedModifierInOrientationPlaneIndicator = 20034,
    /// <summary>
    /// Codes 20035 and 20036 both depend on a minimum of 3 points in the extracted median line. The
    /// first is raised for the line as a whole, and the second for the case where no unit reaches
    /// that count.
    /// </summary>
    [pbr::OriginalName("AxisStraightnessRequiresAtLeast3PointsInExtractedMedianLine")] AxisStraightnessRequiresAtLeast3PointsInExtractedMedianLine = 20035,
    /// <summary>
    /// This is the largest value. The numbers, not the names, are what get stored and sent, so
    /// adding a member with a new number leaves existing data readable. Renumbering or reusing any
    /// value shown here would change the meaning of codes already recorded.
    /// </summary>
    [pbr::OriginalName("NoAxisStraightnessUnitsFoundWithAtLeast3PointsInExtractedMedianLine")] NoAxisStraightnessUnitsFoundWithAtLeast3PointsInExtractedMedianLine = 20036,
  }

}
