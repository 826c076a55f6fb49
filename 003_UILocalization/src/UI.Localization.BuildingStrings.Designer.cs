namespace UI.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BuildingStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BuildingStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UI.Localization.BuildingStrings", typeof(BuildingStrings).Assembly);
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
        
        public static string _Vectors {
            get {
                return ResourceManager.GetString("_Vectors", resourceCulture);
            }
        }
        
        public static string A_geometry_needs_nominal_or_actual {
            get {
                return ResourceManager.GetString("A_geometry_needs_nominal_or_actual", resourceCulture);
            }
        }
        
        public static string Actual_vs_Nominal_Size_Check_Failed {
            get {
                return ResourceManager.GetString("Actual_vs_Nominal_Size_Check_Failed", resourceCulture);
            }
        }
        
        public static string Alignment_Error_Vectors {
            get {
                return ResourceManager.GetString("Alignment_Error_Vectors", resourceCulture);
            }
        }
        
        public static string AlignmentActualsContainFixedObjects {
            get {
                return ResourceManager.GetString("AlignmentActualsContainFixedObjects", resourceCulture);
            }
        }
        
        public static string AlignmentNominalsContainMovingObjects {
            get {
                return ResourceManager.GetString("AlignmentNominalsContainMovingObjects", resourceCulture);
            }
        }
        
        public static string AllCloudOffsetsMustMatch {
            get {
                return ResourceManager.GetString("AllCloudOffsetsMustMatch", resourceCulture);
            }
        }
        
        public static string AndMore {
            get {
                return ResourceManager.GetString("AndMore", resourceCulture);
            }
        }
        
        public static string Angle_Between {
            get {
                return ResourceManager.GetString("Angle_Between", resourceCulture);
            }
        }
        
        public static string Angle_dimensions_require_two_or_more_inputs {
            get {
                return ResourceManager.GetString("Angle_dimensions_require_two_or_more_inputs", resourceCulture);
            }
        }
        
        public static string AnUnknownErrorOccurred {
            get {
                return ResourceManager.GetString("AnUnknownErrorOccurred", resourceCulture);
            }
        }
        
        public static string Best_Fit_to_Points_Alignment {
            get {
                return ResourceManager.GetString("Best_Fit_to_Points_Alignment", resourceCulture);
            }
        }
        
        public static string Best_Fit_to_Surface_Alignment {
            get {
                return ResourceManager.GetString("Best_Fit_to_Surface_Alignment", resourceCulture);
            }
        }
        
        public static string BestFitPoints_Cloud {
            get {
                return ResourceManager.GetString("BestFitPoints_Cloud", resourceCulture);
            }
        }
        
        public static string BoundaryPoints {
            get {
                return ResourceManager.GetString("BoundaryPoints", resourceCulture);
            }
        }
        
        public static string CAD_Model {
            get {
                return ResourceManager.GetString("CAD_Model", resourceCulture);
            }
        }
        
        public static string CAD_or_Mesh {
            get {
                return ResourceManager.GetString("CAD_or_Mesh", resourceCulture);
            }
        }
        
        public static string Cannot_Calculate_Pattern_Center {
            get {
                return ResourceManager.GetString("Cannot_Calculate_Pattern_Center", resourceCulture);
            }
        }
        
        public static string CannotCalculateFitUsingOrderedPointComparison {
            get {
                return ResourceManager.GetString("CannotCalculateFitUsingOrderedPointComparison", resourceCulture);
            }
        }
        
        public static string CannotComputeWithNonzeroCloudOffsets {
            get {
                return ResourceManager.GetString("CannotComputeWithNonzeroCloudOffsets", resourceCulture);
            }
        }
        
        public static string CannotSaveRawDataError {
            get {
                return ResourceManager.GetString("CannotSaveRawDataError", resourceCulture);
            }
        }
        
        public static string CantDeleteComputedOutput {
            get {
                return ResourceManager.GetString("CantDeleteComputedOutput", resourceCulture);
            }
        }
        
        public static string CantDeleteNoBoundaries {
            get {
                return ResourceManager.GetString("CantDeleteNoBoundaries", resourceCulture);
            }
        }
        
        public static string CantDeleteObjectLocked {
            get {
                return ResourceManager.GetString("CantDeleteObjectLocked", resourceCulture);
            }
        }
        
        public static string Cardinal_Points {
            get {
                return ResourceManager.GetString("Cardinal_Points", resourceCulture);
            }
        }
        
        public static string Center_Deviation {
            get {
                return ResourceManager.GetString("Center_Deviation", resourceCulture);
            }
        }
        
        public static string check_has_no_nominal {
            get {
                return ResourceManager.GetString("check_has_no_nominal", resourceCulture);
            }
        }
        
        public static string check_has_no_nominal_and_unable_to_create_default_geom {
            get {
                return ResourceManager.GetString("check_has_no_nominal_and_unable_to_create_default_geom", resourceCulture);
            }
        }
        
        public static string check_nominal_has_no_geom {
            get {
                return ResourceManager.GetString("check_nominal_has_no_geom", resourceCulture);
            }
        }
        
        public static string Circularity {
            get {
                return ResourceManager.GetString("Circularity", resourceCulture);
            }
        }
        
        public static string CloudFeature {
            get {
                return ResourceManager.GetString("CloudFeature", resourceCulture);
            }
        }
        
        public static string CloudMetadataWillBeHidden {
            get {
                return ResourceManager.GetString("CloudMetadataWillBeHidden", resourceCulture);
            }
        }
        
        public static string CompensatedMag {
            get {
                return ResourceManager.GetString("CompensatedMag", resourceCulture);
            }
        }
        
        public static string Composite_Group {
            get {
                return ResourceManager.GetString("Composite_Group", resourceCulture);
            }
        }
        
        public static string Composite_Line_Profile {
            get {
                return ResourceManager.GetString("Composite_Line_Profile", resourceCulture);
            }
        }
        
        public static string Composite_Surface_Profile {
            get {
                return ResourceManager.GetString("Composite_Surface_Profile", resourceCulture);
            }
        }
        
        public static string Composite_True_Position {
            get {
                return ResourceManager.GetString("Composite_True_Position", resourceCulture);
            }
        }
        
        public static string ComputationAbortedEarly {
            get {
                return ResourceManager.GetString("ComputationAbortedEarly", resourceCulture);
            }
        }
        
        public static string ComputationAbortedEarlyDueToCircularDependency {
            get {
                return ResourceManager.GetString("ComputationAbortedEarlyDueToCircularDependency", resourceCulture);
            }
        }
        
        public static string Computed_Nominal {
            get {
                return ResourceManager.GetString("Computed_Nominal", resourceCulture);
            }
        }
        
        public static string ComputeLimitReached {
            get {
                return ResourceManager.GetString("ComputeLimitReached", resourceCulture);
            }
        }
        
        public static string ConflictWithOtherAlignments {
            get {
                return ResourceManager.GetString("ConflictWithOtherAlignments", resourceCulture);
            }
        }
        
        public static string Contributors {
            get {
                return ResourceManager.GetString("Contributors", resourceCulture);
            }
        }
        
        public static string Could_not_determine_computation_method {
            get {
                return ResourceManager.GetString("Could_not_determine_computation_method", resourceCulture);
            }
        }
        
        public static string CreateNominalToActualCloud {
            get {
                return ResourceManager.GetString("CreateNominalToActualCloud", resourceCulture);
            }
        }
        
        public static string Cross_Section_Analysis {
            get {
                return ResourceManager.GetString("Cross_Section_Analysis", resourceCulture);
            }
        }
        
        public static string Cross_Section_Cut {
            get {
                return ResourceManager.GetString("Cross_Section_Cut", resourceCulture);
            }
        }
        
        public static string Custom_Feature {
            get {
                return ResourceManager.GetString("Custom_Feature", resourceCulture);
            }
        }
        
        public static string Cut_Planes {
            get {
                return ResourceManager.GetString("Cut_Planes", resourceCulture);
            }
        }
        
        public static string CutPlaneDoesntIntersectCAD {
            get {
                return ResourceManager.GetString("CutPlaneDoesntIntersectCAD", resourceCulture);
            }
        }
        
        public static string Cylindricity {
            get {
                return ResourceManager.GetString("Cylindricity", resourceCulture);
            }
        }
        
        public static string datum_has_no_nominal {
            get {
                return ResourceManager.GetString("datum_has_no_nominal", resourceCulture);
            }
        }
        
        public static string datum_has_no_nominal_and_unable_to_create_default_geom {
            get {
                return ResourceManager.GetString("datum_has_no_nominal_and_unable_to_create_default_geom", resourceCulture);
            }
        }
        
        public static string datum_nominal_has_no_geom {
            get {
                return ResourceManager.GetString("datum_nominal_has_no_geom", resourceCulture);
            }
        }
        
        public static string Datums_do_not_fit_correctly_ {
            get {
                return ResourceManager.GetString("Datums_do_not_fit_correctly_", resourceCulture);
            }
        }
        
        public static string DeviationAlongNormal {
            get {
                return ResourceManager.GetString("DeviationAlongNormal", resourceCulture);
            }
        }
        
        public static string Direction_Features {
            get {
                return ResourceManager.GetString("Direction_Features", resourceCulture);
            }
        }
        
        public static string Distance_To_Axis {
            get {
                return ResourceManager.GetString("Distance_To_Axis", resourceCulture);
            }
        }
        
        public static string EndX {
            get {
                return ResourceManager.GetString("EndX", resourceCulture);
            }
        }
        
        public static string EndY {
            get {
                return ResourceManager.GetString("EndY", resourceCulture);
            }
        }
        
        public static string EndZ {
            get {
                return ResourceManager.GetString("EndZ", resourceCulture);
            }
        }
        
        public static string Error_Cloud {
            get {
                return ResourceManager.GetString("Error_Cloud", resourceCulture);
            }
        }
        
        public static string Error_Mesh {
            get {
                return ResourceManager.GetString("Error_Mesh", resourceCulture);
            }
        }
        
        public static string ExtensionPack {
            get {
                return ResourceManager.GetString("ExtensionPack", resourceCulture);
            }
        }
        
        public static string ExtractEdgeCurveFeatureTooltip {
            get {
                return ResourceManager.GetString("ExtractEdgeCurveFeatureTooltip", resourceCulture);
            }
        }
        
        public static string Extraction_Cloud {
            get {
                return ResourceManager.GetString("Extraction_Cloud", resourceCulture);
            }
        }
        
        public static string Extraction_Mesh {
            get {
                return ResourceManager.GetString("Extraction_Mesh", resourceCulture);
            }
        }
        
        public static string Failed_to_compute_alignment {
            get {
                return ResourceManager.GetString("Failed_to_compute_alignment", resourceCulture);
            }
        }
        
        public static string Failed_to_compute_nominal_alignment {
            get {
                return ResourceManager.GetString("Failed_to_compute_nominal_alignment", resourceCulture);
            }
        }
        
        public static string Failed_To_Compute_Nominal_Edge_Point {
            get {
                return ResourceManager.GetString("Failed_To_Compute_Nominal_Edge_Point", resourceCulture);
            }
        }
        
        public static string FailedToComputeDimension {
            get {
                return ResourceManager.GetString("FailedToComputeDimension", resourceCulture);
            }
        }
        
        public static string FileImportFailed {
            get {
                return ResourceManager.GetString("FileImportFailed", resourceCulture);
            }
        }
        
        public static string FillMany {
            get {
                return ResourceManager.GetString("FillMany", resourceCulture);
            }
        }
        
        public static string FillSome {
            get {
                return ResourceManager.GetString("FillSome", resourceCulture);
            }
        }
        
        public static string Filtered_Cloud {
            get {
                return ResourceManager.GetString("Filtered_Cloud", resourceCulture);
            }
        }
        
        public static string Final_Mesh {
            get {
                return ResourceManager.GetString("Final_Mesh", resourceCulture);
            }
        }
        
        public static string First_Pad {
            get {
                return ResourceManager.GetString("First_Pad", resourceCulture);
            }
        }
        
        public static string First_Pad_Critical_Point {
            get {
                return ResourceManager.GetString("First_Pad_Critical_Point", resourceCulture);
            }
        }
        
        public static string Fit_error_too_large {
            get {
                return ResourceManager.GetString("Fit_error_too_large", resourceCulture);
            }
        }
        
        public static string Fit_Error_Vectors {
            get {
                return ResourceManager.GetString("Fit_Error_Vectors", resourceCulture);
            }
        }
        
        public static string FitFailedAfterOutlierRejection {
            get {
                return ResourceManager.GetString("FitFailedAfterOutlierRejection", resourceCulture);
            }
        }
        
        public static string Flatness {
            get {
                return ResourceManager.GetString("Flatness", resourceCulture);
            }
        }
        
        public static string Form_and_Orientation_Checks_Not_Allowed {
            get {
                return ResourceManager.GetString("Form_and_Orientation_Checks_Not_Allowed", resourceCulture);
            }
        }
        
        public static string GDT_Checks {
            get {
                return ResourceManager.GetString("GDT_Checks", resourceCulture);
            }
        }
        
        public static string Geometry_Feature {
            get {
                return ResourceManager.GetString("Geometry_Feature", resourceCulture);
            }
        }
        
        public static string GeometryFitFailed {
            get {
                return ResourceManager.GetString("GeometryFitFailed", resourceCulture);
            }
        }
        
        public static string Grid_Cloud {
            get {
                return ResourceManager.GetString("Grid_Cloud", resourceCulture);
            }
        }
        
        public static string Guide_Point {
            get {
                return ResourceManager.GetString("Guide_Point", resourceCulture);
            }
        }
        
        public static string IfTheNominalShapeIsPresentThenTheNominalPointsAndSurfaceNormalsMustBeEmpty {
            get {
                return ResourceManager.GetString("IfTheNominalShapeIsPresentThenTheNominalPointsAndSurfaceNormalsMustBeEmpty", resourceCulture);
            }
        }
        
        public static string ImportingCloud {
            get {
                return ResourceManager.GetString("ImportingCloud", resourceCulture);
            }
        }
        
        public static string ImportingGeometry {
            get {
                return ResourceManager.GetString("ImportingGeometry", resourceCulture);
            }
        }
        
        public static string ImportingMesh {
            get {
                return ResourceManager.GetString("ImportingMesh", resourceCulture);
            }
        }
        
        public static string Included_Half_Angle {
            get {
                return ResourceManager.GetString("Included_Half_Angle", resourceCulture);
            }
        }
        
        public static string IncompleteAlignmentSnapshot {
            get {
                return ResourceManager.GetString("IncompleteAlignmentSnapshot", resourceCulture);
            }
        }
        
        public static string Input_fixed_or_moving_bundle_is_missing_ {
            get {
                return ResourceManager.GetString("Input_fixed_or_moving_bundle_is_missing_", resourceCulture);
            }
        }
        
        public static string InstrumentsHaveNotMovedAsARigidBody {
            get {
                return ResourceManager.GetString("InstrumentsHaveNotMovedAsARigidBody", resourceCulture);
            }
        }
        
        public static string Insufficient_Data {
            get {
                return ResourceManager.GetString("Insufficient_Data", resourceCulture);
            }
        }
        
        public static string Intersection_not_found {
            get {
                return ResourceManager.GetString("Intersection_not_found", resourceCulture);
            }
        }
        
        public static string Intersections {
            get {
                return ResourceManager.GetString("Intersections", resourceCulture);
            }
        }
        
        public static string Intersector {
            get {
                return ResourceManager.GetString("Intersector", resourceCulture);
            }
        }
        
        public static string Invalid_frame_definition {
            get {
                return ResourceManager.GetString("Invalid_frame_definition", resourceCulture);
            }
        }
        
        public static string Invalid_inputs {
            get {
                return ResourceManager.GetString("Invalid_inputs", resourceCulture);
            }
        }
        
        public static string Invalid_nominal_data {
            get {
                return ResourceManager.GetString("Invalid_nominal_data", resourceCulture);
            }
        }
        
        public static string InvalidCutPlane {
            get {
                return ResourceManager.GetString("InvalidCutPlane", resourceCulture);
            }
        }
        
        public static string InvalidRadius {
            get {
                return ResourceManager.GetString("InvalidRadius", resourceCulture);
            }
        }
        
        public static string Level_Frame {
            get {
                return ResourceManager.GetString("Level_Frame", resourceCulture);
            }
        }
        
        public static string License_does_not_include_cloud_operations {
            get {
                return ResourceManager.GetString("License_does_not_include_cloud_operations", resourceCulture);
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string Line_Profile {
            get {
                return ResourceManager.GetString("Line_Profile", resourceCulture);
            }
        }
        
        public static string Linear_dimensions_require_two_inputs {
            get {
                return ResourceManager.GetString("Linear_dimensions_require_two_inputs", resourceCulture);
            }
        }
        
        public static string Locator {
            get {
                return ResourceManager.GetString("Locator", resourceCulture);
            }
        }
        
        public static string Major_Axis {
            get {
                return ResourceManager.GetString("Major_Axis", resourceCulture);
            }
        }
        
        public static string Max_Abs_Fit_Error {
            get {
                return ResourceManager.GetString("Max_Abs_Fit_Error", resourceCulture);
            }
        }
        
        public static string Measured_Cloud {
            get {
                return ResourceManager.GetString("Measured_Cloud", resourceCulture);
            }
        }
        
        public static string Mesh_algorithm_failed {
            get {
                return ResourceManager.GetString("Mesh_algorithm_failed", resourceCulture);
            }
        }
        
        public static string Metrology_Data {
            get {
                return ResourceManager.GetString("Metrology_Data", resourceCulture);
            }
        }
        
        public static string Minimal {
            get {
                return ResourceManager.GetString("Minimal", resourceCulture);
            }
        }
        
        public static string Minor_Axis {
            get {
                return ResourceManager.GetString("Minor_Axis", resourceCulture);
            }
        }
        
        public static string Missing_3_planes {
            get {
                return ResourceManager.GetString("Missing_3_planes", resourceCulture);
            }
        }
        
        public static string Missing_a_directional_object {
            get {
                return ResourceManager.GetString("Missing_a_directional_object", resourceCulture);
            }
        }
        
        public static string Missing_a_single_circle {
            get {
                return ResourceManager.GetString("Missing_a_single_circle", resourceCulture);
            }
        }
        
        public static string Missing_a_single_cone {
            get {
                return ResourceManager.GetString("Missing_a_single_cone", resourceCulture);
            }
        }
        
        public static string Missing_a_single_cylinder {
            get {
                return ResourceManager.GetString("Missing_a_single_cylinder", resourceCulture);
            }
        }
        
        public static string Missing_a_single_line {
            get {
                return ResourceManager.GetString("Missing_a_single_line", resourceCulture);
            }
        }
        
        public static string Missing_a_single_object {
            get {
                return ResourceManager.GetString("Missing_a_single_object", resourceCulture);
            }
        }
        
        public static string Missing_a_single_plane {
            get {
                return ResourceManager.GetString("Missing_a_single_plane", resourceCulture);
            }
        }
        
        public static string Missing_a_single_point {
            get {
                return ResourceManager.GetString("Missing_a_single_point", resourceCulture);
            }
        }
        
        public static string Missing_a_single_sphere {
            get {
                return ResourceManager.GetString("Missing_a_single_sphere", resourceCulture);
            }
        }
        
        public static string Missing_actual_frame {
            get {
                return ResourceManager.GetString("Missing_actual_frame", resourceCulture);
            }
        }
        
        public static string Missing_CAD_Model {
            get {
                return ResourceManager.GetString("Missing_CAD_Model", resourceCulture);
            }
        }
        
        public static string Missing_cloud_data {
            get {
                return ResourceManager.GetString("Missing_cloud_data", resourceCulture);
            }
        }
        
        public static string Missing_Cloud_or_Mesh_Data {
            get {
                return ResourceManager.GetString("Missing_Cloud_or_Mesh_Data", resourceCulture);
            }
        }
        
        public static string Missing_data_to_define_actual_frame {
            get {
                return ResourceManager.GetString("Missing_data_to_define_actual_frame", resourceCulture);
            }
        }
        
        public static string Missing_features {
            get {
                return ResourceManager.GetString("Missing_features", resourceCulture);
            }
        }
        
        public static string Missing_instruments {
            get {
                return ResourceManager.GetString("Missing_instruments", resourceCulture);
            }
        }
        
        public static string Missing_mesh_data {
            get {
                return ResourceManager.GetString("Missing_mesh_data", resourceCulture);
            }
        }
        
        public static string Missing_nominal_geometry {
            get {
                return ResourceManager.GetString("Missing_nominal_geometry", resourceCulture);
            }
        }
        
        public static string Missing_planar_nominal {
            get {
                return ResourceManager.GetString("Missing_planar_nominal", resourceCulture);
            }
        }
        
        public static string Missing_Required_Inputs {
            get {
                return ResourceManager.GetString("Missing_Required_Inputs", resourceCulture);
            }
        }
        
        public static string Missing_valid_origin_object {
            get {
                return ResourceManager.GetString("Missing_valid_origin_object", resourceCulture);
            }
        }
        
        public static string Missing_valid_primary_axis_object {
            get {
                return ResourceManager.GetString("Missing_valid_primary_axis_object", resourceCulture);
            }
        }
        
        public static string Missing_valid_secondary_axis_object {
            get {
                return ResourceManager.GetString("Missing_valid_secondary_axis_object", resourceCulture);
            }
        }
        
        public static string MissingSinglePointReducibleObject {
            get {
                return ResourceManager.GetString("MissingSinglePointReducibleObject", resourceCulture);
            }
        }
        
        public static string MovementCancelledNotRigid {
            get {
                return ResourceManager.GetString("MovementCancelledNotRigid", resourceCulture);
            }
        }
        
        public static string NeedExactlyOneLocatorPoint {
            get {
                return ResourceManager.GetString("NeedExactlyOneLocatorPoint", resourceCulture);
            }
        }
        
        public static string Network_Alignment {
            get {
                return ResourceManager.GetString("Network_Alignment", resourceCulture);
            }
        }
        
        public static string No_Caliper_direction {
            get {
                return ResourceManager.GetString("No_Caliper_direction", resourceCulture);
            }
        }
        
        public static string No_Guide_Points_Set {
            get {
                return ResourceManager.GetString("No_Guide_Points_Set", resourceCulture);
            }
        }
        
        public static string NoDOFsUnlocked {
            get {
                return ResourceManager.GetString("NoDOFsUnlocked", resourceCulture);
            }
        }
        
        public static string Nominal_direction_required_for_cylindric_extraction_region {
            get {
                return ResourceManager.GetString("Nominal_direction_required_for_cylindric_extraction_region", resourceCulture);
            }
        }
        
        public static string Nominal_fit_requires_3_points_with_matching_names {
            get {
                return ResourceManager.GetString("Nominal_fit_requires_3_points_with_matching_names", resourceCulture);
            }
        }
        
        public static string NominalShapesMustHaveASurface {
            get {
                return ResourceManager.GetString("NominalShapesMustHaveASurface", resourceCulture);
            }
        }
        
        public static string NomsAndActualsDontCorrespond {
            get {
                return ResourceManager.GetString("NomsAndActualsDontCorrespond", resourceCulture);
            }
        }
        
        public static string Nothing_to_project_to {
            get {
                return ResourceManager.GetString("Nothing_to_project_to", resourceCulture);
            }
        }
        
        public static string ObjectsHaveNotMovedAsARigidBody {
            get {
                return ResourceManager.GetString("ObjectsHaveNotMovedAsARigidBody", resourceCulture);
            }
        }
        
        public static string OneOrMoreDependentFeaturesIsInvalid {
            get {
                return ResourceManager.GetString("OneOrMoreDependentFeaturesIsInvalid", resourceCulture);
            }
        }
        
        public static string Origin_Deviation {
            get {
                return ResourceManager.GetString("Origin_Deviation", resourceCulture);
            }
        }
        
        public static string Parallelism {
            get {
                return ResourceManager.GetString("Parallelism", resourceCulture);
            }
        }
        
        public static string Pattern_of_Features {
            get {
                return ResourceManager.GetString("Pattern_of_Features", resourceCulture);
            }
        }
        
        public static string PerimeterFeature {
            get {
                return ResourceManager.GetString("PerimeterFeature", resourceCulture);
            }
        }
        
        public static string Perpendicularity {
            get {
                return ResourceManager.GetString("Perpendicularity", resourceCulture);
            }
        }
        
        public static string Point_Cloud {
            get {
                return ResourceManager.GetString("Point_Cloud", resourceCulture);
            }
        }
        
        public static string Point_Group_Inputs_Must_Be_Measured {
            get {
                return ResourceManager.GetString("Point_Group_Inputs_Must_Be_Measured", resourceCulture);
            }
        }
        
        public static string Point_Projection_Failed {
            get {
                return ResourceManager.GetString("Point_Projection_Failed", resourceCulture);
            }
        }
        
        public static string Point_to_plane_distance_exceeds_probe_radius {
            get {
                return ResourceManager.GetString("Point_to_plane_distance_exceeds_probe_radius", resourceCulture);
            }
        }
        
        public static string Preserve {
            get {
                return ResourceManager.GetString("Preserve", resourceCulture);
            }
        }
        
        public static string Primary_Datums {
            get {
                return ResourceManager.GetString("Primary_Datums", resourceCulture);
            }
        }
        
        public static string Quick_Alignment {
            get {
                return ResourceManager.GetString("Quick_Alignment", resourceCulture);
            }
        }
        
        public static string Quick_Mesh {
            get {
                return ResourceManager.GetString("Quick_Mesh", resourceCulture);
            }
        }
        
        public static string QuickMesh {
            get {
                return ResourceManager.GetString("QuickMesh", resourceCulture);
            }
        }
        
        public static string Reference_input_invalid {
            get {
                return ResourceManager.GetString("Reference_input_invalid", resourceCulture);
            }
        }
        
        public static string Relationship_Alignment {
            get {
                return ResourceManager.GetString("Relationship_Alignment", resourceCulture);
            }
        }
        
        public static string Relationships {
            get {
                return ResourceManager.GetString("Relationships", resourceCulture);
            }
        }
        
        public static string Requires_1_line_and_1_cone {
            get {
                return ResourceManager.GetString("Requires_1_line_and_1_cone", resourceCulture);
            }
        }
        
        public static string Requires_2_Cones {
            get {
                return ResourceManager.GetString("Requires_2_Cones", resourceCulture);
            }
        }
        
        public static string Requires_2_linear_objects {
            get {
                return ResourceManager.GetString("Requires_2_linear_objects", resourceCulture);
            }
        }
        
        public static string Requires_2_lines {
            get {
                return ResourceManager.GetString("Requires_2_lines", resourceCulture);
            }
        }
        
        public static string Requires_2_planes {
            get {
                return ResourceManager.GetString("Requires_2_planes", resourceCulture);
            }
        }
        
        public static string Requires_3_points_with_matching_names {
            get {
                return ResourceManager.GetString("Requires_3_points_with_matching_names", resourceCulture);
            }
        }
        
        public static string Requires_CAD_or_mesh {
            get {
                return ResourceManager.GetString("Requires_CAD_or_mesh", resourceCulture);
            }
        }
        
        public static string RestrictingDOFsRequiresReferenceFrame {
            get {
                return ResourceManager.GetString("RestrictingDOFsRequiresReferenceFrame", resourceCulture);
            }
        }
        
        public static string RestrictingDOFsRequiresSnapshot {
            get {
                return ResourceManager.GetString("RestrictingDOFsRequiresSnapshot", resourceCulture);
            }
        }
        
        public static string RingBand_Cloud {
            get {
                return ResourceManager.GetString("RingBand_Cloud", resourceCulture);
            }
        }
        
        public static string RoughAlignmentFailed {
            get {
                return ResourceManager.GetString("RoughAlignmentFailed", resourceCulture);
            }
        }
        
        public static string RPS_Alignment {
            get {
                return ResourceManager.GetString("RPS_Alignment", resourceCulture);
            }
        }
        
        public static string Scale_Bar {
            get {
                return ResourceManager.GetString("Scale_Bar", resourceCulture);
            }
        }
        
        public static string Scanned_Edge_Point_Calculation_Failed {
            get {
                return ResourceManager.GetString("Scanned_Edge_Point_Calculation_Failed", resourceCulture);
            }
        }
        
        public static string Second_Pad {
            get {
                return ResourceManager.GetString("Second_Pad", resourceCulture);
            }
        }
        
        public static string Second_Pad_Critical_Point {
            get {
                return ResourceManager.GetString("Second_Pad_Critical_Point", resourceCulture);
            }
        }
        
        public static string Secondary_axis_not_allowed_for_selected_method {
            get {
                return ResourceManager.GetString("Secondary_axis_not_allowed_for_selected_method", resourceCulture);
            }
        }
        
        public static string SinceThereIsNoNominalShapeTheNumberOfNominalPointsAndSurfaceNormalsMustMatchTheNumberOfMeasuredPoints {
            get {
                return ResourceManager.GetString("SinceThereIsNoNominalShapeTheNumberOfNominalPointsAndSurfaceNormalsMustMatchTheNumberOf" +
                        "MeasuredPoints", resourceCulture);
            }
        }
        
        public static string SlotType_Round {
            get {
                return ResourceManager.GetString("SlotType_Round", resourceCulture);
            }
        }
        
        public static string SlotType_Square {
            get {
                return ResourceManager.GetString("SlotType_Square", resourceCulture);
            }
        }
        
        public static string Solver_failed_out_of_memory {
            get {
                return ResourceManager.GetString("Solver_failed_out_of_memory", resourceCulture);
            }
        }
        
        public static string Straightness {
            get {
                return ResourceManager.GetString("Straightness", resourceCulture);
            }
        }
        
        public static string Supports_only_features_or_only_geometries {
            get {
                return ResourceManager.GetString("Supports_only_features_or_only_geometries", resourceCulture);
            }
        }
        
        public static string Surface_Filter {
            get {
                return ResourceManager.GetString("Surface_Filter", resourceCulture);
            }
        }
        
        public static string Surface_Filter_Warning {
            get {
                return ResourceManager.GetString("Surface_Filter_Warning", resourceCulture);
            }
        }
        
        public static string Surface_Profile {
            get {
                return ResourceManager.GetString("Surface_Profile", resourceCulture);
            }
        }
        
        public static string SurfaceNormalsMustBeNormalized {
            get {
                return ResourceManager.GetString("SurfaceNormalsMustBeNormalized", resourceCulture);
            }
        }
        
        public static string Symmetry {
            get {
                return ResourceManager.GetString("Symmetry", resourceCulture);
            }
        }
        
        public static string Tertiary_Datums {
            get {
                return ResourceManager.GetString("Tertiary_Datums", resourceCulture);
            }
        }
        
        public static string TheCriticalWavelengthMustBePositive {
            get {
                return ResourceManager.GetString("TheCriticalWavelengthMustBePositive", resourceCulture);
            }
        }
        
        public static string TheFilterOperationWasCancelledByUser {
            get {
                return ResourceManager.GetString("TheFilterOperationWasCancelledByUser", resourceCulture);
            }
        }
        
        public static string TheFreeformFilterDoesNotSupportReducingPointCount {
            get {
                return ResourceManager.GetString("TheFreeformFilterDoesNotSupportReducingPointCount", resourceCulture);
            }
        }
        
        public static string TheGDTLibraryLicenseCouldNotBeVerified {
            get {
                return ResourceManager.GetString("TheGDTLibraryLicenseCouldNotBeVerified", resourceCulture);
            }
        }
        
        public static string TheInputScanMustHaveAtLeastTwoPoints {
            get {
                return ResourceManager.GetString("TheInputScanMustHaveAtLeastTwoPoints", resourceCulture);
            }
        }
        
        public static string TheNumberOfMeasuredPointsMustBeLessThan10MillionPoints {
            get {
                return ResourceManager.GetString("TheNumberOfMeasuredPointsMustBeLessThan10MillionPoints", resourceCulture);
            }
        }
        
        public static string Thickness_measurement_not_possible_with_the_given_data {
            get {
                return ResourceManager.GetString("Thickness_measurement_not_possible_with_the_given_data", resourceCulture);
            }
        }
        
        public static string ThisComputableIsCircular {
            get {
                return ResourceManager.GetString("ThisComputableIsCircular", resourceCulture);
            }
        }
        
        public static string Too_many_planes_given {
            get {
                return ResourceManager.GetString("Too_many_planes_given", resourceCulture);
            }
        }
        
        public static string Total_Runout {
            get {
                return ResourceManager.GetString("Total_Runout", resourceCulture);
            }
        }
        
        public static string Triggers {
            get {
                return ResourceManager.GetString("Triggers", resourceCulture);
            }
        }
        
        public static string Unable_to_find_matching_points {
            get {
                return ResourceManager.GetString("Unable_to_find_matching_points", resourceCulture);
            }
        }
        
        public static string USB {
            get {
                return ResourceManager.GetString("USB", resourceCulture);
            }
        }
        
        public static string WiFi {
            get {
                return ResourceManager.GetString("WiFi", resourceCulture);
            }
        }
        
        public static string WiredEthernet {
            get {
                return ResourceManager.GetString("WiredEthernet", resourceCulture);
            }
        }
        
        public static string World {
            get {
                return ResourceManager.GetString("World", resourceCulture);
            }
        }
        
        public static string World_Frame {
            get {
                return ResourceManager.GetString("World_Frame", resourceCulture);
            }
        }
        
        public static string X_Length {
            get {
                return ResourceManager.GetString("X_Length", resourceCulture);
            }
        }
        
        public static string XY_Length {
            get {
                return ResourceManager.GetString("XY_Length", resourceCulture);
            }
        }
        
        public static string XZ_Length {
            get {
                return ResourceManager.GetString("XZ_Length", resourceCulture);
            }
        }
        
        public static string Y_Length {
            get {
                return ResourceManager.GetString("Y_Length", resourceCulture);
            }
        }
        
        public static string YZ_Length {
            get {
                return ResourceManager.GetString("YZ_Length", resourceCulture);
            }
        }
        
        public static string Z_Length {
            get {
                return ResourceManager.GetString("Z_Length", resourceCulture);
            }
        }
    }
}
