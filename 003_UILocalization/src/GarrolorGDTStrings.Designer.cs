namespace UI.Localization {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class GarrolorGDTStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GarrolorGDTStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UI.Localization.GarrolorGDTStrings", typeof(GarrolorGDTStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string dimension_as_primary_check {
            get {
                return ResourceManager.GetString("dimension_as_primary_check", resourceCulture);
            }
        }
        
        public static string failed_to_get_nominal_size_for_size_tolerance {
            get {
                return ResourceManager.GetString("failed_to_get_nominal_size_for_size_tolerance", resourceCulture);
            }
        }
        
        public static string feature_creation_failed {
            get {
                return ResourceManager.GetString("feature_creation_failed", resourceCulture);
            }
        }
        
        public static string featureless_checks {
            get {
                return ResourceManager.GetString("featureless_checks", resourceCulture);
            }
        }
        
        public static string features_without_measurements {
            get {
                return ResourceManager.GetString("features_without_measurements", resourceCulture);
            }
        }
        
        public static string features_without_nominals {
            get {
                return ResourceManager.GetString("features_without_nominals", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AreaDiameterOnNonCircularFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AreaDiameterOnNonCircularFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AutomaticSectioningIsOnlySupportedOnCylinders {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AutomaticSectioningIsOnlySupportedOnCylinders", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AxisStraightnessMustBeCylinderConeOrDerivedLine {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AxisStraightnessMustBeCylinderConeOrDerivedLine", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AxisStraightnessOn2DfeatureDoesNotMakeSense {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AxisStraightnessOn2DfeatureDoesNotMakeSense", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AxisStraightnessOnConeMustBeRfs {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AxisStraightnessOnConeMustBeRfs", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AxisStraightnessOnDerivedLineMustBeRfs {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AxisStraightnessOnDerivedLineMustBeRfs", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids {
            get {
                return ResourceManager.GetString("GarrolorGDTError_AxisStraightnessOnDerivedLineNeedsPreresolvedCentroids", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CircularCrossSectionsMustHaveAtLeastNinetyDegreesOfArc", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CircularElementsLocalSizeInterpretationOnNonCylindricalFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CircularElementsLocalSizeInterpretationOnNonCylindricalFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CircularityNeedsAdirectionFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CircularityNeedsAdirectionFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CircularityOnAnonRoundFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CircularityOnAnonRoundFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CircumferenceDiameterOnNonCircularFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CircumferenceDiameterOnNonCircularFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CombinedZoneModifierForAsingleFeatureIsMeaningless {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CombinedZoneModifierForAsingleFeatureIsMeaningless", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CompositePositionToleranceForSingleFeatureIsMeaningless {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CompositePositionToleranceForSingleFeatureIsMeaningless", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConcentricityAndSymmetryRequireNoMaterialModifiersOnTheDatumReferenceFrame", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConcentricityRequiresCylindricalConicalSphericalDerivedPointOrDerivedLineFeatures {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConcentricityRequiresCylindricalConicalSphericalDerivedPointOrDerivedLineFeatures", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConcentricityRequiresCylindricalOrSphericalFeaturesWithSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConcentricityRequiresCylindricalOrSphericalFeaturesWithSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConcentricityRequiresFeaturesConcentricWithTheDrfaccordingToTheToleranceZoneShapeSymbol {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConcentricityRequiresFeaturesConcentricWithTheDrfaccordingToTheToleranceZoneShapeSymbol" +
                        "", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConsideredFeatureCombinationMustBePatternCompatible {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConsideredFeatureCombinationMustBePatternCompatible", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ConstrainedL2FitWithTooManyPoints {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ConstrainedL2FitWithTooManyPoints", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CustomizedDatumReferenceFramesMayNotBeCombinedWithCompositeTolerances {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CustomizedDatumReferenceFramesMayNotBeCombinedWithCompositeTolerances", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CylinderNeedsMoreDataThanOneCrossSection {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CylinderNeedsMoreDataThanOneCrossSection", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CylindricalInterpolationFailed {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CylindricalInterpolationFailed", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_CylindricityOnAnonCylindricalFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_CylindricityOnAnonCylindricalFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumAtMmborLmbmustBeCylinderSphereOrWidth {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumAtMmborLmbmustBeCylinderSphereOrWidth", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumAtMmborLmbrequiresSizeTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumAtMmborLmbrequiresSizeTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumAtRmbdoesNotConstrainAnyDegreesOfFreedom {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumAtRmbdoesNotConstrainAnyDegreesOfFreedom", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumAtRmbmustBeCylinderWidthPlaneConeOrSphere {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumAtRmbmustBeCylinderWidthPlaneConeOrSphere", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumCannotMixPreresolvedAndSurfaceDataFeatures {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumCannotMixPreresolvedAndSurfaceDataFeatures", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumConeMustBeAxisOnlyOrVectorOnly {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumConeMustBeAxisOnlyOrVectorOnly", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumCustomizationMayNotBeCombinedWithMmborLmb {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumCustomizationMayNotBeCombinedWithMmborLmb", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumFeaturesOfSizeWithoutSizeTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumFeaturesOfSizeWithoutSizeTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumFeatureWithNeitherSurfaceDataNorResolvedShape {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumFeatureWithNeitherSurfaceDataNorResolvedShape", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumIdsMustNotBeZero {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumIdsMustNotBeZero", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAplane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumsDefiningTheViewMustBeSinglePrimaryAndMustBeAplane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DatumsNeedAtLeastOneFeatureId {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DatumsNeedAtLeastOneFeatureId", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DerivedLinesMustBePreresolved {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DerivedLinesMustBePreresolved", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DerivedMedianFeatureTolerancesMustBeRfs {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DerivedMedianFeatureTolerancesMustBeRfs", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DerivedPlanesMustBePreresolved {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DerivedPlanesMustBePreresolved", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DerivedPointsMustBePreresolved {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DerivedPointsMustBePreresolved", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DiametricZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DiametricZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DirectionFeatureIsInvalid {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DirectionFeatureIsInvalid", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DirectionFeatureIsUnsupported {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DirectionFeatureIsUnsupported", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_DynamicProfileCannotBeCombinedWithUnequalDisposition {
            get {
                return ResourceManager.GetString("GarrolorGDTError_DynamicProfileCannotBeCombinedWithUnequalDisposition", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_EnvelopeRequirementWithUpperSizeSpecificationOperator {
            get {
                return ResourceManager.GetString("GarrolorGDTError_EnvelopeRequirementWithUpperSizeSpecificationOperator", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FeatureIdsMustNotBeZero {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FeatureIdsMustNotBeZero", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FeaturesHavingSamplePlaneMustHaveSurfaceDataAndMustBePerpendicularToTheSamplePlane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FeatureSurfaceDataDoesNotSectionWell {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FeatureSurfaceDataDoesNotSectionWell", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FeaturesUsingAworkplaneNeedAhigherPrecedenceDatum {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FeaturesUsingAworkplaneNeedAhigherPrecedenceDatum", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FeatureWithoutNominalShape {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FeatureWithoutNominalShape", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FitWithTooManyConstraints {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FitWithTooManyConstraints", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FlatnessOnPlanesMustBeRfs {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FlatnessOnPlanesMustBeRfs", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FlatnessPerUnitNeedsValidDirection {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FlatnessPerUnitNeedsValidDirection", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FlatnessRequiresPlane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FlatnessRequiresPlane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_FormToleranceOnFeatureWithoutSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_FormToleranceOnFeatureWithoutSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_GeometricTolerancesNeedAtLeastOneFeatureId {
            get {
                return ResourceManager.GetString("GarrolorGDTError_GeometricTolerancesNeedAtLeastOneFeatureId", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_GarrolorConicityOnAnonConicalFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_GarrolorConicityOnAnonConicalFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InsufficientPointDensityForPerUnitTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InsufficientPointDensityForPerUnitTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InsufficientSizeTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InsufficientSizeTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InternalErrorSeeErrorString {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InternalErrorSeeErrorString", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidConsideredFeatureId {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidConsideredFeatureId", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidDatumCustomization {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidDatumCustomization", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidDatumFeatureId {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidDatumFeatureId", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidFeatureForTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidFeatureForTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidFeatureShapeType {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidFeatureShapeType", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidIsotoleranceCode {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidIsotoleranceCode", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidMathType {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidMathType", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidPerUnitExtent {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidPerUnitExtent", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidSpecificationRequiringSimultaneouslyForbiddenAndRequiredTranslation {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidSpecificationRequiringSimultaneouslyForbiddenAndRequiredTranslation", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_InvalidToleranceZoneShapeSymbol {
            get {
                return ResourceManager.GetString("GarrolorGDTError_InvalidToleranceZoneShapeSymbol", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ItDoesNotMakeSenseToContructAxialSectionsOfAcylinderOrConeWithAworkplane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ItDoesNotMakeSenseToContructAxialSectionsOfAcylinderOrConeWithAworkplane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_LineProfileNeedsDrftoConstrainTheWorkplane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_LineProfileNeedsDrftoConstrainTheWorkplane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_LineProfileOnRegularGeometricShapeMustBeCylindricalPlanarOrWidth {
            get {
                return ResourceManager.GetString("GarrolorGDTError_LineProfileOnRegularGeometricShapeMustBeCylindricalPlanarOrWidth", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_LineProfilePerUnitRequiresFreeform2DlineOr2Dcircle {
            get {
                return ResourceManager.GetString("GarrolorGDTError_LineProfilePerUnitRequiresFreeform2DlineOr2Dcircle", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_LineProfileToleranceOnFeatureNotUsingAworkplane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_LineProfileToleranceOnFeatureNotUsingAworkplane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_LowerSizeSpecificationOperatorIsInvalid {
            get {
                return ResourceManager.GetString("GarrolorGDTError_LowerSizeSpecificationOperatorIsInvalid", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_MinMaxFitWithTooManyPoints {
            get {
                return ResourceManager.GetString("GarrolorGDTError_MinMaxFitWithTooManyPoints", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes {
            get {
                return ResourceManager.GetString("GarrolorGDTError_MultiFeatureDatumsCanBePatternsOrCoaxialCylindersOrOffsetParallelPlanes", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_MultiFeaturePositionOrProfileOnlySupportsCz {
            get {
                return ResourceManager.GetString("GarrolorGDTError_MultiFeaturePositionOrProfileOnlySupportsCz", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_MultiFeaturePreresolvedDatumAtRmbnotSupported {
            get {
                return ResourceManager.GetString("GarrolorGDTError_MultiFeaturePreresolvedDatumAtRmbnotSupported", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NoError {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NoError", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NoFeaturesInDatum {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NoFeaturesInDatum", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeAxisVectorNeedsToBeNormalized {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeAxisVectorNeedsToBeNormalized", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsAxisVector {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsAxisVector", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsCenter {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsCenter", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsNonnegativeLength {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsNonnegativeLength", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsStrictlyPositiveAngle {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsStrictlyPositiveAngle", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsStrictlyPositiveSize {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsStrictlyPositiveSize", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsSurfaceNormal {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsSurfaceNormal", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeNeedsZhat {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeNeedsZhat", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeSurfaceNormalAndZhatNeedToBeOrthogonal {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeSurfaceNormalAndZhatNeedToBeOrthogonal", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeSurfaceNormalNeedsToBeNormalized {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeSurfaceNormalNeedsToBeNormalized", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalShapeZhatNeedsToBeNormalized {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalShapeZhatNeedsToBeNormalized", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NominalSurfaceDataAndMeasuredSurfaceDataMustHaveSameSize {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NominalSurfaceDataAndMeasuredSurfaceDataMustHaveSameSize", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_NullDataProvider {
            get {
                return ResourceManager.GetString("GarrolorGDTError_NullDataProvider", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_OrientationMustBePlaneWidthCylinderConeOrDerivedLine {
            get {
                return ResourceManager.GetString("GarrolorGDTError_OrientationMustBePlaneWidthCylinderConeOrDerivedLine", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_OrientationPlaneIndicatorRequiresExactlyOneDatumFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_OrientationPlaneIndicatorRequiresExactlyOneDatumFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_OrientationPlaneIndicatorSpecifiesMeaninglessDirection {
            get {
                return ResourceManager.GetString("GarrolorGDTError_OrientationPlaneIndicatorSpecifiesMeaninglessDirection", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ParallelismMustBeNominallyParallelToThePrimaryDatum {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ParallelismMustBeNominallyParallelToThePrimaryDatum", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PerpendicularityMustBeNominallyPerpendicularToThePrimaryDatum {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PerpendicularityMustBeNominallyPerpendicularToThePrimaryDatum", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PlanarZoneOnAxisNeedsFullyDefinedDirectionRelativeToDrf {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PlanarZoneOnAxisNeedsFullyDefinedDirectionRelativeToDrf", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PolarToleranceZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PolarToleranceZoneMustBeCylinderSphereConeDerivedPointOrDerivedLine", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PolarToleranceZoneOnCylinderConeOrDerivedLineMustBeCompatibleWithPolarAxis {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PolarToleranceZoneOnCylinderConeOrDerivedLineMustBeCompatibleWithPolarAxis", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PolarToleranceZoneWithoutPolarOrigin {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PolarToleranceZoneWithoutPolarOrigin", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PolarZonesCannotCenterOnPolarOrigin {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PolarZonesCannotCenterOnPolarOrigin", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PreresolvedRmbdatumsFollowingMmborLmbdatumsAreNotSupported {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PreresolvedRmbdatumsFollowingMmborLmbdatumsAreNotSupported", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PreresolvedShapesCannotHaveSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PreresolvedShapesCannotHaveSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_PreresolvedShapesMustHaveTheSameTypeAsNominalShapes {
            get {
                return ResourceManager.GetString("GarrolorGDTError_PreresolvedShapesMustHaveTheSameTypeAsNominalShapes", resourceCulture);
            }
        }

        public static string GarrolorGDTError_ProfileOnFreeformShapeNeedsNominalSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ProfileOnFreeformShapeNeedsNominalSurfaceData", resourceCulture);
            }
        }

        public static string GarrolorGDTError_ProfileToleranceOnFeatureWithoutSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ProfileToleranceOnFeatureWithoutSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ProjectedZonesAreOnlySupportedOnAxes {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ProjectedZonesAreOnlySupportedOnAxes", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ProjectedZonesMustHaveAnAssociationModifier {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ProjectedZonesMustHaveAnAssociationModifier", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDrf {
            get {
                return ResourceManager.GetString("GarrolorGDTError_RunoutRequiresCylindersCirclesConesOrPlanesThatAreConcentricWithTheDrf", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_RunoutToleranceOnAnonConcentricFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_RunoutToleranceOnAnonConcentricFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_RunoutToleranceOnFeatureWithoutSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_RunoutToleranceOnFeatureWithoutSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_RunoutToleranceWithoutAxialDrf {
            get {
                return ResourceManager.GetString("GarrolorGDTError_RunoutToleranceWithoutAxialDrf", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SectionSizeOn3DwidthIsNotCurrentlySupported {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SectionSizeOn3DwidthIsNotCurrentlySupported", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SizeToleranceOnInvalidFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SizeToleranceOnInvalidFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SizeToleranceWithNeitherSurfaceDataNorResolvedShape {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SizeToleranceWithNeitherSurfaceDataNorResolvedShape", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SpecificationRequiresAtLeastOneDatum {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SpecificationRequiresAtLeastOneDatum", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SpecificationRequiresFullyConstrainedToleranceZone {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SpecificationRequiresFullyConstrainedToleranceZone", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SpecificationRequiresNoModifiersOnDatums {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SpecificationRequiresNoModifiersOnDatums", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SpecifiedToleranceZoneDirectionNotSupportedWithPolarToleranceZones {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SpecifiedToleranceZoneDirectionNotSupportedWithPolarToleranceZones", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SpecifiedToleranceZonePolarOriginNotSupported {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SpecifiedToleranceZonePolarOriginNotSupported", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SphericalDiametricZoneMustBeSphereOrDerivedPoint {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SphericalDiametricZoneMustBeSphereOrDerivedPoint", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SphericalInterpolationFailed {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SphericalInterpolationFailed", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SrmodifierInsideUpperSizeDefinition {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SrmodifierInsideUpperSizeDefinition", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SrmodifierWithLowerBoundary {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SrmodifierWithLowerBoundary", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SrmodifierWithNominalSize {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SrmodifierWithNominalSize", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SrmodifierWithUpperSizeSpecificationOperator {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SrmodifierWithUpperSizeSpecificationOperator", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceInsufficientlySampledToDefineInvariant {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceInsufficientlySampledToDefineInvariant", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceProfileOnRegularGeometricShapeMustBeCylinderSphereWidthPlaneOrCone {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceProfileOnRegularGeometricShapeMustBeCylinderSphereWidthPlaneOrCone", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceProfileToleranceOnFeatureUsingAworkplane {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceProfileToleranceOnFeatureUsingAworkplane", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceStraightnessMustBeOnPlaneConeOrCylinder {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceStraightnessMustBeOnPlaneConeOrCylinder", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceStraightnessMustBeRfs {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceStraightnessMustBeRfs", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SurfaceStraightnessOnPlanesNeedsAworkplaneOrAviewSurfaceNormal {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SurfaceStraightnessOnPlanesNeedsAworkplaneOrAviewSurfaceNormal", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SymmetryRequireFeaturesSymmetricWithTheDrf {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SymmetryRequireFeaturesSymmetricWithTheDrf", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SymmetryRequiresWidthFeaturesWithSurfaceData {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SymmetryRequiresWidthFeaturesWithSurfaceData", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_SymmetryRequiresWidthOrPlaneFeatures {
            get {
                return ResourceManager.GetString("GarrolorGDTError_SymmetryRequiresWidthOrPlaneFeatures", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_TangentPlaneModifierRequiresFullPlaneConsideredFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_TangentPlaneModifierRequiresFullPlaneConsideredFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceAtMmcorLmcrequiresFeatureOfSize {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceAtMmcorLmcrequiresFeatureOfSize", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceAtMmcorLmcrequiresSizeTolerance {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceAtMmcorLmcrequiresSizeTolerance", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceIdsMustNotBeZero {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceIdsMustNotBeZero", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceIdsMustNotRepeat {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceIdsMustNotRepeat", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceRequiresSurfaceDataInThisCase {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceRequiresSurfaceDataInThisCase", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceZoneMathTypeOfSimultaneousSetMustBeAllIdentical", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceZoneNeedsAspecifiedDirection {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceZoneNeedsAspecifiedDirection", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ToleranceZoneSpecifiedDirectionIsNonsense {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ToleranceZoneSpecifiedDirectionIsNonsense", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_TooFewPointsToFitUniquely {
            get {
                return ResourceManager.GetString("GarrolorGDTError_TooFewPointsToFitUniquely", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_TranslationModifierWhenItDoesNotMakeSense {
            get {
                return ResourceManager.GetString("GarrolorGDTError_TranslationModifierWhenItDoesNotMakeSense", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_TwoSizeTolerancesOnAsingleFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_TwoSizeTolerancesOnAsingleFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnenumeratedLocalSizeInterpretation {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnenumeratedLocalSizeInterpretation", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedAssociationModifier {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedAssociationModifier", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedDatumAssociationModifiers {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedDatumAssociationModifiers", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedDatumCustomizationModifiers {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedDatumCustomizationModifiers", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedDatumFiltrationModifiers {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedDatumFiltrationModifiers", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedFeatureTypeForOrientationPlaneIndicator {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedFeatureTypeForOrientationPlaneIndicator", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedModifierInOrientationPlaneIndicator {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedModifierInOrientationPlaneIndicator", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedSizeOperatorForComputingBonus {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedSizeOperatorForComputingBonus", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedToleranceZoneMathType {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedToleranceZoneMathType", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UnsupportedToleranceZoneModifiers {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UnsupportedToleranceZoneModifiers", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UpperSizeSpecificationOperatorIsInvalid {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UpperSizeSpecificationOperatorIsInvalid", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_UpperSizeSpecificationOperatorWithoutLowerOperator {
            get {
                return ResourceManager.GetString("GarrolorGDTError_UpperSizeSpecificationOperatorWithoutLowerOperator", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ViewSurfaceNormalOnlyMakesSenseForSurfaceStraightnessOnPlanes {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ViewSurfaceNormalOnlyMakesSenseForSurfaceStraightnessOnPlanes", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_ViewSurfaceNormalsMustBePerpendicularToSurface {
            get {
                return ResourceManager.GetString("GarrolorGDTError_ViewSurfaceNormalsMustBePerpendicularToSurface", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_VolumeDiameterOnNonCylindricalFeature {
            get {
                return ResourceManager.GetString("GarrolorGDTError_VolumeDiameterOnNonCylindricalFeature", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_WidthInterpolationFailed {
            get {
                return ResourceManager.GetString("GarrolorGDTError_WidthInterpolationFailed", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_WorkplaneNotAllowed {
            get {
                return ResourceManager.GetString("GarrolorGDTError_WorkplaneNotAllowed", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_WorkplaneNotAllowedWithSphericalToleranceZones {
            get {
                return ResourceManager.GetString("GarrolorGDTError_WorkplaneNotAllowedWithSphericalToleranceZones", resourceCulture);
            }
        }
        
        public static string GarrolorGDTError_XhatYhatAndZhatMustBeOrthonormalAndRightHanded {
            get {
                return ResourceManager.GetString("GarrolorGDTError_XhatYhatAndZhatMustBeOrthonormalAndRightHanded", resourceCulture);
            }
        }
        
        public static string hexgdt_unknown_evaluation_error {
            get {
                return ResourceManager.GetString("hexgdt_unknown_evaluation_error", resourceCulture);
            }
        }
        
        public static string internal_error_see_log {
            get {
                return ResourceManager.GetString("internal_error_see_log", resourceCulture);
            }
        }
        
        public static string invalid_args {
            get {
                return ResourceManager.GetString("invalid_args", resourceCulture);
            }
        }
        
        public static string line_feature_requires_measurements_with_probing_directions {
            get {
                return ResourceManager.GetString("line_feature_requires_measurements_with_probing_directions", resourceCulture);
            }
        }
        
        public static string line_feature_requires_projection_plane {
            get {
                return ResourceManager.GetString("line_feature_requires_projection_plane", resourceCulture);
            }
        }
        
        public static string material_modifiers_not_supported_for_per_unit_straightness {
            get {
                return ResourceManager.GetString("material_modifiers_not_supported_for_per_unit_straightness", resourceCulture);
            }
        }
        
        public static string one_or_more_checks_missing_features {
            get {
                return ResourceManager.GetString("one_or_more_checks_missing_features", resourceCulture);
            }
        }
        
        public static string unexpected_eval_method {
            get {
                return ResourceManager.GetString("unexpected_eval_method", resourceCulture);
            }
        }
        
        public static string unexpected_feature_type {
            get {
                return ResourceManager.GetString("unexpected_feature_type", resourceCulture);
            }
        }

        public static string unsupported_check_type {
            get {
                return ResourceManager.GetString("unsupported_check_type", resourceCulture);
            }
        }
    }
}
