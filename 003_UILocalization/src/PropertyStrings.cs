namespace UI.Localization;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

/// <summary>
///    A strongly-typed resource class, for looking up localized property texts.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode]
public class PropertyStrings {

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal PropertyStrings() {}

    /// <summary>
    ///    Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager {
        get {
            if (ReferenceEquals(resourceMan, null)) {
                ResourceManager temp = new ResourceManager("UI.Localization.PropertyStrings", typeof(PropertyStrings).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    /// <summary>
    ///    Overrides the current thread's CurrentUICulture property for all
    ///    resource lookups using this strongly typed resource class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture {
        get => resourceCulture;
        set => resourceCulture = value;
    }

    public static string _0___Header_ => ResourceManager.GetString("_0___Header_", resourceCulture);

    public static string _0___is_Read_Only => ResourceManager.GetString("_0___is_Read_Only", resourceCulture);

    public static string _0___Lower_ => ResourceManager.GetString("_0___Lower_", resourceCulture);

    public static string _0___Read_Only_ => ResourceManager.GetString("_0___Read_Only_", resourceCulture);

    public static string _0___Upper_ => ResourceManager.GetString("_0___Upper_", resourceCulture);

    public static string _0__cannot_measure_perimeter_ => ResourceManager.GetString("_0__cannot_measure_perimeter_", resourceCulture);

    public static string _0__Details => ResourceManager.GetString("_0__Details", resourceCulture);

    public static string _0__Fit_Details => ResourceManager.GetString("_0__Fit_Details", resourceCulture);

    public static string _0__Inputs => ResourceManager.GetString("_0__Inputs", resourceCulture);

    public static string _0__is_in_use_in_another_instance_of_Inspire__You_can_only_save_changes_to_a_different_filename_ => ResourceManager.GetString("_0__is_in_use_in_another_instance_of_Inspire__You_can_only_save_changes_to_a_different_filename_", resourceCulture);

    public static string _0__Summary => ResourceManager.GetString("_0__Summary", resourceCulture);

    public static string __0__items_ => ResourceManager.GetString("__0__items_", resourceCulture);

    public static string __Coverage => ResourceManager.GetString("__Coverage", resourceCulture);

    public static string __Tol_Range_Above_Tol => ResourceManager.GetString("__Tol_Range_Above_Tol", resourceCulture);

    public static string __Tol_Range_Below_Tol => ResourceManager.GetString("__Tol_Range_Below_Tol", resourceCulture);

    public static string _Enter_When_Done_ => ResourceManager.GetString("_Enter_When_Done_", resourceCulture);

    public static string _none_ => ResourceManager.GetString("_none_", resourceCulture);

    public static string About_Inspire => ResourceManager.GetString("About_Inspire", resourceCulture);

    public static string Abs_Error => ResourceManager.GetString("Abs_Error", resourceCulture);

    public static string Abs_Max => ResourceManager.GetString("Abs_Max", resourceCulture);

    public static string Acquisition_Mode => ResourceManager.GetString("Acquisition_Mode", resourceCulture);

    public static string Acquisition_Profile_Changed => ResourceManager.GetString("Acquisition_Profile_Changed", resourceCulture);

    public static string Actual_Length => ResourceManager.GetString("Actual_Length", resourceCulture);

    public static string ActualsMovingLabel => ResourceManager.GetString("ActualsMovingLabel", resourceCulture);

    public static string Add_Check => ResourceManager.GetString("Add_Check", resourceCulture);

    public static string Add_Criteria_Window => ResourceManager.GetString("Add_Criteria_Window", resourceCulture);

    public static string Add_Cross_Section_Cut => ResourceManager.GetString("Add_Cross_Section_Cut", resourceCulture);

    public static string Add_Datum => ResourceManager.GetString("Add_Datum", resourceCulture);

    public static string Add_GD_T_Check => ResourceManager.GetString("Add_GD_T_Check", resourceCulture);

    public static string Add_New_Field => ResourceManager.GetString("Add_New_Field", resourceCulture);

    public static string Add_New_Instrument => ResourceManager.GetString("Add_New_Instrument", resourceCulture);

    public static string Add_Scan_Instruction => ResourceManager.GetString("Add_Scan_Instruction", resourceCulture);

    public static string Add_Watch_Window => ResourceManager.GetString("Add_Watch_Window", resourceCulture);

    public static string AddHardpoints => ResourceManager.GetString("AddHardpoints", resourceCulture);

    public static string Additional_Pts => ResourceManager.GetString("Additional_Pts", resourceCulture);

    public static string AddRelationships => ResourceManager.GetString("AddRelationships", resourceCulture);

    public static string AddTriggers => ResourceManager.GetString("AddTriggers", resourceCulture);

    public static string AdjustZoom => ResourceManager.GetString("AdjustZoom", resourceCulture);

    public static string Alignment___0___is_approximate_ => ResourceManager.GetString("Alignment___0___is_approximate_", resourceCulture);

    public static string Alignment_is_approximate_ => ResourceManager.GetString("Alignment_is_approximate_", resourceCulture);

    public static string All_fields_are_required_ => ResourceManager.GetString("All_fields_are_required_", resourceCulture);

    public static string Allow_to_Vary => ResourceManager.GetString("Allow_to_Vary", resourceCulture);

    public static string AllowableRmsError => ResourceManager.GetString("AllowableRmsError", resourceCulture);

    public static string AllowMovementRotation => ResourceManager.GetString("AllowMovementRotation", resourceCulture);

    public static string AlrinorBreakResistantReflector => ResourceManager.GetString("AlrinorBreakResistantReflector", resourceCulture);

    public static string AlrinorRedRingRefletor => ResourceManager.GetString("AlrinorRedRingRefletor", resourceCulture);

    public static string AlrinorSuperCatEyeReflector => ResourceManager.GetString("AlrinorSuperCatEyeReflector", resourceCulture);

    public static string AlrinorToolingBallReflector => ResourceManager.GetString("AlrinorToolingBallReflector", resourceCulture);

    public static string AluminumAlloy => ResourceManager.GetString("AluminumAlloy", resourceCulture);

    public static string Always_On_Top => ResourceManager.GetString("Always_On_Top", resourceCulture);

    public static string American_Date_Format => ResourceManager.GetString("American_Date_Format", resourceCulture);

    public static string Amount_Out => ResourceManager.GetString("Amount_Out", resourceCulture);

    public static string Amount_Out___0_ => ResourceManager.GetString("Amount_Out___0_", resourceCulture);

    public static string Amt_Out => ResourceManager.GetString("Amt_Out", resourceCulture);

    public static string An_operation_is_in_progress___ => ResourceManager.GetString("An_operation_is_in_progress___", resourceCulture);

    public static string Angle => ResourceManager.GetString("Angle", resourceCulture);

    public static string Angle_Decimals => ResourceManager.GetString("Angle_Decimals", resourceCulture);

    public static string Angle_Tolerance => ResourceManager.GetString("Angle_Tolerance", resourceCulture);

    public static string Angle_Units => ResourceManager.GetString("Angle_Units", resourceCulture);

    public static string Angular_Weight => ResourceManager.GetString("Angular_Weight", resourceCulture);

    public static string Apex_Angle => ResourceManager.GetString("Apex_Angle", resourceCulture);

    public static string ApiActiveTarget => ResourceManager.GetString("ApiActiveTarget", resourceCulture);

    public static string ApproachDirection => ResourceManager.GetString("ApproachDirection", resourceCulture);

    public static string arcsec => ResourceManager.GetString("arcsec", resourceCulture);

    public static string Arcseconds => ResourceManager.GetString("Arcseconds", resourceCulture);

    public static string Are_you_sure_you_want_to_deactivate_your_license_ => ResourceManager.GetString("Are_you_sure_you_want_to_deactivate_your_license_", resourceCulture);

    public static string Area_Scan => ResourceManager.GetString("Area_Scan", resourceCulture);

    public static string Area_Width => ResourceManager.GetString("Area_Width", resourceCulture);

    public static string AreaScanPerimeterType => ResourceManager.GetString("AreaScanPerimeterType", resourceCulture);

    public static string As_Radius => ResourceManager.GetString("As_Radius", resourceCulture);

    public static string AtLeastThreePairsMustBeSelectedText => ResourceManager.GetString("AtLeastThreePairsMustBeSelectedText", resourceCulture);

    public static string AToBAngleFromC => ResourceManager.GetString("AToBAngleFromC", resourceCulture);

    public static string AtPointWithRadius => ResourceManager.GetString("AtPointWithRadius", resourceCulture);

    public static string AtRadiusOnConeConstructionMethod => ResourceManager.GetString("AtRadiusOnConeConstructionMethod", resourceCulture);

    public static string Attempted_new_activation_that_exceeds_allowed_limit_for_license_specified_ => ResourceManager.GetString("Attempted_new_activation_that_exceeds_allowed_limit_for_license_specified_", resourceCulture);

    public static string Auto_Rejection_Sigma => ResourceManager.GetString("Auto_Rejection_Sigma", resourceCulture);

    public static string Auto_Scan => ResourceManager.GetString("Auto_Scan", resourceCulture);

    public static string Auto_Trigger_Measurement => ResourceManager.GetString("Auto_Trigger_Measurement", resourceCulture);

    public static string AutoMatchTolerance => ResourceManager.GetString("AutoMatchTolerance", resourceCulture);

    public static string AutomaticallyAdvance => ResourceManager.GetString("AutomaticallyAdvance", resourceCulture);

    public static string AverageEdgeLength => ResourceManager.GetString("AverageEdgeLength", resourceCulture);

    public static string AverageOfFrames => ResourceManager.GetString("AverageOfFrames", resourceCulture);

    public static string Avg => ResourceManager.GetString("Avg", resourceCulture);

    public static string Avg_Error => ResourceManager.GetString("Avg_Error", resourceCulture);

    public static string Avg_Error__Best_Fit_ => ResourceManager.GetString("Avg_Error__Best_Fit_", resourceCulture);

    public static string Avg_Error__Best_Fit_Scale_Free____0__ => ResourceManager.GetString("Avg_Error__Best_Fit_Scale_Free____0__", resourceCulture);

    public static string Background => ResourceManager.GetString("Background", resourceCulture);

    public static string Backup => ResourceManager.GetString("Backup", resourceCulture);

    public static string Ball_Retro_Probe_End_Type => ResourceManager.GetString("Ball_Retro_Probe_End_Type", resourceCulture);

    public static string Baseline => ResourceManager.GetString("Baseline", resourceCulture);

    public static string BatteryPower___0_ => ResourceManager.GetString("BatteryPower___0_", resourceCulture);

    public static string Begin => ResourceManager.GetString("Begin", resourceCulture);

    public static string Between_Point_and_Line => ResourceManager.GetString("Between_Point_and_Line", resourceCulture);

    public static string Between_Point_And_Planar => ResourceManager.GetString("Between_Point_And_Planar", resourceCulture);

    public static string Bonus_Tolerance___0_ => ResourceManager.GetString("Bonus_Tolerance___0_", resourceCulture);

    public static string BoolEntryLabelLeft => ResourceManager.GetString("BoolEntryLabelLeft", resourceCulture);

    public static string Boundaries_PercentStopsDialog => ResourceManager.GetString("Boundaries_PercentStopsDialog", resourceCulture);

    public static string BoundaryMode => ResourceManager.GetString("BoundaryMode", resourceCulture);

    public static string BProbe_6D => ResourceManager.GetString("BProbe_6D", resourceCulture);

    public static string Bulk_Rename => ResourceManager.GetString("Bulk_Rename", resourceCulture);

    public static string CAD_Mesh => ResourceManager.GetString("CAD_Mesh", resourceCulture);

    public static string CADImportError_BadDataFilterResultedInEmptyModel => ResourceManager.GetString("CADImportError_BadDataFilterResultedInEmptyModel", resourceCulture);

    public static string CADImportError_BadFilename => ResourceManager.GetString("CADImportError_BadFilename", resourceCulture);

    public static string CADImportError_EmptyModel => ResourceManager.GetString("CADImportError_EmptyModel", resourceCulture);

    public static string CADImportError_FileAccess => ResourceManager.GetString("CADImportError_FileAccess", resourceCulture);

    public static string CADImportError_FileVersionTooNew => ResourceManager.GetString("CADImportError_FileVersionTooNew", resourceCulture);

    public static string CADImportError_FileVersionTooOld => ResourceManager.GetString("CADImportError_FileVersionTooOld", resourceCulture);

    public static string CADImportError_IncrInvalidParams => ResourceManager.GetString("CADImportError_IncrInvalidParams", resourceCulture);

    public static string CADImportError_IncrInvalidReader => ResourceManager.GetString("CADImportError_IncrInvalidReader", resourceCulture);

    public static string CADImportError_InternalInit => ResourceManager.GetString("CADImportError_InternalInit", resourceCulture);

    public static string CADImportError_InvalidFileFormat => ResourceManager.GetString("CADImportError_InvalidFileFormat", resourceCulture);

    public static string CADImportError_LibraryVersion => ResourceManager.GetString("CADImportError_LibraryVersion", resourceCulture);

    public static string CADImportError_License => ResourceManager.GetString("CADImportError_License", resourceCulture);

    public static string CADImportError_LoadLibraryFailure => ResourceManager.GetString("CADImportError_LoadLibraryFailure", resourceCulture);

    public static string CADImportError_LoadModel => ResourceManager.GetString("CADImportError_LoadModel", resourceCulture);

    public static string CADImportError_LoadModelMultiEntry => ResourceManager.GetString("CADImportError_LoadModelMultiEntry", resourceCulture);

    public static string CADImportError_MultiProcess => ResourceManager.GetString("CADImportError_MultiProcess", resourceCulture);

    public static string CADImportError_ReaderNotImplemented => ResourceManager.GetString("CADImportError_ReaderNotImplemented", resourceCulture);

    public static string CADImportError_ReadSettings => ResourceManager.GetString("CADImportError_ReadSettings", resourceCulture);

    public static string CADImportError_Unspecified => ResourceManager.GetString("CADImportError_Unspecified", resourceCulture);

    public static string CADImportError_UserCancelled => ResourceManager.GetString("CADImportError_UserCancelled", resourceCulture);

    public static string CadProjectionFailedError => ResourceManager.GetString("CadProjectionFailedError", resourceCulture);

    public static string CADSettingsViewModel_GetStringForCADModelUnit_Kilometers => ResourceManager.GetString("CADSettingsViewModel_GetStringForCADModelUnit_Kilometers", resourceCulture);

    public static string CADSettingsViewModel_GetStringForCADModelUnit_Miles => ResourceManager.GetString("CADSettingsViewModel_GetStringForCADModelUnit_Miles", resourceCulture);

    public static string CADSettingsViewModel_GetStringForCADModelUnit_Picas => ResourceManager.GetString("CADSettingsViewModel_GetStringForCADModelUnit_Picas", resourceCulture);

    public static string CADSettingsViewModel_GetStringForCADModelUnit_Points => ResourceManager.GetString("CADSettingsViewModel_GetStringForCADModelUnit_Points", resourceCulture);

    public static string CADSettingsViewModel_GetStringForCADModelUnit_Yards => ResourceManager.GetString("CADSettingsViewModel_GetStringForCADModelUnit_Yards", resourceCulture);

    public static string Calculated_Scale => ResourceManager.GetString("Calculated_Scale", resourceCulture);

    public static string Can_t_remove_child_of_PointGroup_ => ResourceManager.GetString("Can_t_remove_child_of_PointGroup_", resourceCulture);

    public static string Cannot_Activate_License => ResourceManager.GetString("Cannot_Activate_License", resourceCulture);

    public static string Cannot_enter_a_fractional_value_ => ResourceManager.GetString("Cannot_enter_a_fractional_value_", resourceCulture);

    public static string Cannot_Import_File => ResourceManager.GetString("Cannot_Import_File", resourceCulture);

    public static string Cannot_import_recently_imported_file_ => ResourceManager.GetString("Cannot_import_recently_imported_file_", resourceCulture);

    public static string Cannot_open_recently_opened_file_ => ResourceManager.GetString("Cannot_open_recently_opened_file_", resourceCulture);

    public static string cant_activate_process_lock_message => ResourceManager.GetString("cant_activate_process_lock_message", resourceCulture);

    public static string Cartesian => ResourceManager.GetString("Cartesian", resourceCulture);

    public static string Cast_Aluminum => ResourceManager.GetString("Cast_Aluminum", resourceCulture);

    public static string Cast_Iron => ResourceManager.GetString("Cast_Iron", resourceCulture);

    public static string CatEyeRetroreflector => ResourceManager.GetString("CatEyeRetroreflector", resourceCulture);

    public static string Celsius => ResourceManager.GetString("Celsius", resourceCulture);

    public static string Celsius_Abbreviated => ResourceManager.GetString("Celsius_Abbreviated", resourceCulture);

    public static string Center => ResourceManager.GetString("Center", resourceCulture);

    public static string Centered => ResourceManager.GetString("Centered", resourceCulture);

    public static string CenterToCenter => ResourceManager.GetString("CenterToCenter", resourceCulture);

    public static string Centimeters => ResourceManager.GetString("Centimeters", resourceCulture);

    public static string Centimeters_Abbreviated => ResourceManager.GetString("Centimeters_Abbreviated", resourceCulture);

    public static string Centroid => ResourceManager.GetString("Centroid", resourceCulture);

    public static string Change_to__0_ => ResourceManager.GetString("Change_to__0_", resourceCulture);

    public static string ChangeDimensionRadius => ResourceManager.GetString("ChangeDimensionRadius", resourceCulture);

    public static string Changing_Face => ResourceManager.GetString("Changing_Face", resourceCulture);

    public static string Changing_Face___ => ResourceManager.GetString("Changing_Face___", resourceCulture);

    public static string Checks => ResourceManager.GetString("Checks", resourceCulture);

    public static string Circle => ResourceManager.GetString("Circle", resourceCulture);

    public static string CircleExtraction => ResourceManager.GetString("CircleExtraction", resourceCulture);

    public static string Circles => ResourceManager.GetString("Circles", resourceCulture);

    public static string Circular_Dependency_Blocked_ => ResourceManager.GetString("Circular_Dependency_Blocked_", resourceCulture);

    public static string ClearAll => ResourceManager.GetString("ClearAll", resourceCulture);

    public static string Click_to_assign_a_projection_plane_ => ResourceManager.GetString("Click_to_assign_a_projection_plane_", resourceCulture);

    public static string Click_to_delete_reference_point_ => ResourceManager.GetString("Click_to_delete_reference_point_", resourceCulture);

    public static string Clipping_Plane_Offset => ResourceManager.GetString("Clipping_Plane_Offset", resourceCulture);

    public static string Clipping_Planes => ResourceManager.GetString("Clipping_Planes", resourceCulture);

    public static string Close_Pattern => ResourceManager.GetString("Close_Pattern", resourceCulture);

    public static string Close_Perimeter => ResourceManager.GetString("Close_Perimeter", resourceCulture);

    public static string Cloud_Extraction => ResourceManager.GetString("Cloud_Extraction", resourceCulture);

    public static string Cloud_Settings => ResourceManager.GetString("Cloud_Settings", resourceCulture);

    public static string Cloud_to_CAD_Guide_Points => ResourceManager.GetString("Cloud_to_CAD_Guide_Points", resourceCulture);

    public static string CloudColor => ResourceManager.GetString("CloudColor", resourceCulture);

    public static string Clouds => ResourceManager.GetString("Clouds", resourceCulture);

    public static string CloudToCloudAlignmentErrorText => ResourceManager.GetString("CloudToCloudAlignmentErrorText", resourceCulture);

    public static string Collapsed => ResourceManager.GetString("Collapsed", resourceCulture);

    public static string Color => ResourceManager.GetString("Color", resourceCulture);

    public static string Color_Mesh_Max_Edge => ResourceManager.GetString("Color_Mesh_Max_Edge", resourceCulture);

    public static string Color_Style => ResourceManager.GetString("Color_Style", resourceCulture);

    public static string Colored => ResourceManager.GetString("Colored", resourceCulture);

    public static string ColoringMode => ResourceManager.GetString("ColoringMode", resourceCulture);

    public static string ColorizationStyle_Toleranced => ResourceManager.GetString("ColorizationStyle_Toleranced", resourceCulture);

    public static string Colors => ResourceManager.GetString("Colors", resourceCulture);

    public static string Combine => ResourceManager.GetString("Combine", resourceCulture);

    public static string Comma => ResourceManager.GetString("Comma", resourceCulture);

    public static string Comments => ResourceManager.GetString("Comments", resourceCulture);

    public static string Comparison => ResourceManager.GetString("Comparison", resourceCulture);

    public static string Compensated_Length => ResourceManager.GetString("Compensated_Length", resourceCulture);

    public static string CompensatedR => ResourceManager.GetString("CompensatedR", resourceCulture);

    public static string CompensatedTheta => ResourceManager.GetString("CompensatedTheta", resourceCulture);

    public static string CompensatedX => ResourceManager.GetString("CompensatedX", resourceCulture);

    public static string CompensatedY => ResourceManager.GetString("CompensatedY", resourceCulture);

    public static string CompensatedZ => ResourceManager.GetString("CompensatedZ", resourceCulture);

    public static string Completed_Controller => ResourceManager.GetString("Completed_Controller", resourceCulture);

    public static string Completed_Initialization => ResourceManager.GetString("Completed_Initialization", resourceCulture);

    public static string Completed_Laser_Stabilization => ResourceManager.GetString("Completed_Laser_Stabilization", resourceCulture);

    public static string Component_Weight => ResourceManager.GetString("Component_Weight", resourceCulture);

    public static string Component_Weights => ResourceManager.GetString("Component_Weights", resourceCulture);

    public static string Concrete => ResourceManager.GetString("Concrete", resourceCulture);

    public static string Cone_Cone_Intersection => ResourceManager.GetString("Cone_Cone_Intersection", resourceCulture);

    public static string Cone_Cylinder_Intersection => ResourceManager.GetString("Cone_Cylinder_Intersection", resourceCulture);

    public static string Cone_Plane_Intersection => ResourceManager.GetString("Cone_Plane_Intersection", resourceCulture);

    public static string ConeExtraction => ResourceManager.GetString("ConeExtraction", resourceCulture);

    public static string Cones => ResourceManager.GetString("Cones", resourceCulture);

    public static string Configure_Instrument_Connection => ResourceManager.GetString("Configure_Instrument_Connection", resourceCulture);

    public static string Connect_Disconnect_Instrument => ResourceManager.GetString("Connect_Disconnect_Instrument", resourceCulture);

    public static string Connected => ResourceManager.GetString("Connected", resourceCulture);

    public static string ConsolidateTables => ResourceManager.GetString("ConsolidateTables", resourceCulture);

    public static string Constrained => ResourceManager.GetString("Constrained", resourceCulture);

    public static string Construction_Method => ResourceManager.GetString("Construction_Method", resourceCulture);

    public static string Content_Region => ResourceManager.GetString("Content_Region", resourceCulture);

    public static string Continuous => ResourceManager.GetString("Continuous", resourceCulture);

    public static string Coordinate => ResourceManager.GetString("Coordinate", resourceCulture);

    public static string Copies => ResourceManager.GetString("Copies", resourceCulture);

    public static string CopperAlloy => ResourceManager.GetString("CopperAlloy", resourceCulture);

    public static string Corner => ResourceManager.GetString("Corner", resourceCulture);

    public static string Could_not_save_file_ => ResourceManager.GetString("Could_not_save_file_", resourceCulture);

    public static string Count => ResourceManager.GetString("Count", resourceCulture);

    public static string Coverage => ResourceManager.GetString("Coverage", resourceCulture);

    public static string Create_Projected_Point_Normals => ResourceManager.GetString("Create_Projected_Point_Normals", resourceCulture);

    public static string Criteria_Active => ResourceManager.GetString("Criteria_Active", resourceCulture);

    public static string Critical_Wavelength => ResourceManager.GetString("Critical_Wavelength", resourceCulture);

    public static string Cross_Section_Tolerance => ResourceManager.GetString("Cross_Section_Tolerance", resourceCulture);

    public static string crossLine => ResourceManager.GetString("crossLine", resourceCulture);

    public static string CrossSections => ResourceManager.GetString("CrossSections", resourceCulture);

    public static string Currently_Measuring => ResourceManager.GetString("Currently_Measuring", resourceCulture);

    public static string CustomAngleCriteria => ResourceManager.GetString("CustomAngleCriteria", resourceCulture);

    public static string CustomLengthCriteria => ResourceManager.GetString("CustomLengthCriteria", resourceCulture);

    public static string Cut_Plane => ResourceManager.GetString("Cut_Plane", resourceCulture);

    public static string Cylinder => ResourceManager.GetString("Cylinder", resourceCulture);

    public static string Cylinder_Plane_Intersection => ResourceManager.GetString("Cylinder_Plane_Intersection", resourceCulture);

    public static string CylinderExtraction => ResourceManager.GetString("CylinderExtraction", resourceCulture);

    public static string Cylinders => ResourceManager.GetString("Cylinders", resourceCulture);

    public static string Cylindrical => ResourceManager.GetString("Cylindrical", resourceCulture);

    public static string CylindricalCoordinateSystem => ResourceManager.GetString("CylindricalCoordinateSystem", resourceCulture);

    public static string Data_Field => ResourceManager.GetString("Data_Field", resourceCulture);

    public static string DataMinVal => ResourceManager.GetString("DataMinVal", resourceCulture);

    public static string Datum => ResourceManager.GetString("Datum", resourceCulture);

    public static string Deactivation_Warning => ResourceManager.GetString("Deactivation_Warning", resourceCulture);

    public static string Default_Page_Template => ResourceManager.GetString("Default_Page_Template", resourceCulture);

    public static string Default_Title_Page => ResourceManager.GetString("Default_Title_Page", resourceCulture);

    public static string Default_Units_and_Display_Decimal_Places => ResourceManager.GetString("Default_Units_and_Display_Decimal_Places", resourceCulture);

    public static string DefaultReflector => ResourceManager.GetString("DefaultReflector", resourceCulture);

    public static string DefinePerimeterPoints => ResourceManager.GetString("DefinePerimeterPoints", resourceCulture);

    public static string DefinePerimetersFromCad => ResourceManager.GetString("DefinePerimetersFromCad", resourceCulture);

    public static string DefinePerimetersFromPoints => ResourceManager.GetString("DefinePerimetersFromPoints", resourceCulture);

    public static string Degrees => ResourceManager.GetString("Degrees", resourceCulture);

    public static string Degrees_Abbreviated => ResourceManager.GetString("Degrees_Abbreviated", resourceCulture);

    public static string Delete_Nominal => ResourceManager.GetString("Delete_Nominal", resourceCulture);

    public static string Delete_Settings => ResourceManager.GetString("Delete_Settings", resourceCulture);

    public static string Delete_the_nominal_ => ResourceManager.GetString("Delete_the_nominal_", resourceCulture);

    public static string DeleteCustomCameraViewDialogTitle => ResourceManager.GetString("DeleteCustomCameraViewDialogTitle", resourceCulture);

    public static string DeleteLastFeature => ResourceManager.GetString("DeleteLastFeature", resourceCulture);

    public static string DeleteLastMeasurement => ResourceManager.GetString("DeleteLastMeasurement", resourceCulture);

    public static string DeleteNoise => ResourceManager.GetString("DeleteNoise", resourceCulture);

    public static string DeleteRawInputData => ResourceManager.GetString("DeleteRawInputData", resourceCulture);

    public static string Delta => ResourceManager.GetString("Delta", resourceCulture);

    public static string Delta_In_Tolerance => ResourceManager.GetString("Delta_In_Tolerance", resourceCulture);

    public static string Deprecation_Summary => ResourceManager.GetString("Deprecation_Summary", resourceCulture);

    public static string Depth_Offset => ResourceManager.GetString("Depth_Offset", resourceCulture);

    public static string Description => ResourceManager.GetString("Description", resourceCulture);

    public static string DesiredRadius => ResourceManager.GetString("DesiredRadius", resourceCulture);

    public static string Detached_Action_ => ResourceManager.GetString("Detached_Action_", resourceCulture);

    public static string Details => ResourceManager.GetString("Details", resourceCulture);

    public static string Details__subsampled_to__1__items_ => ResourceManager.GetString("Details__subsampled_to__1__items_", resourceCulture);

    public static string DialogTimeout => ResourceManager.GetString("DialogTimeout", resourceCulture);

    public static string Diameter => ResourceManager.GetString("Diameter", resourceCulture);

    public static string Diameter_Max => ResourceManager.GetString("Diameter_Max", resourceCulture);

    public static string Diameter_Min => ResourceManager.GetString("Diameter_Min", resourceCulture);

    public static string Dimension => ResourceManager.GetString("Dimension", resourceCulture);

    public static string Dimension_Each_Hole_from_Previous => ResourceManager.GetString("Dimension_Each_Hole_from_Previous", resourceCulture);

    public static string Dimension_Label_Size => ResourceManager.GetString("Dimension_Label_Size", resourceCulture);

    public static string Dimension_Radius_Factor => ResourceManager.GetString("Dimension_Radius_Factor", resourceCulture);

    public static string Direction__ijk_ => ResourceManager.GetString("Direction__ijk_", resourceCulture);

    public static string Direction__ijk__ABC => ResourceManager.GetString("Direction__ijk__ABC", resourceCulture);

    public static string Direction_Feature => ResourceManager.GetString("Direction_Feature", resourceCulture);

    public static string DirectionInterval => ResourceManager.GetString("DirectionInterval", resourceCulture);

    public static string Discard => ResourceManager.GetString("Discard", resourceCulture);

    public static string Disconnected => ResourceManager.GetString("Disconnected", resourceCulture);

    public static string Discrete => ResourceManager.GetString("Discrete", resourceCulture);

    public static string Discrete_8 => ResourceManager.GetString("Discrete_8", resourceCulture);

    public static string DisplayName => ResourceManager.GetString("DisplayName", resourceCulture);

    public static string Distance_Weight => ResourceManager.GetString("Distance_Weight", resourceCulture);

    public static string DistanceSpacing => ResourceManager.GetString("DistanceSpacing", resourceCulture);

    public static string DistanceWrongPoint => ResourceManager.GetString("DistanceWrongPoint", resourceCulture);

    public static string Do_Nothing => ResourceManager.GetString("Do_Nothing", resourceCulture);

    public static string Double_Click => ResourceManager.GetString("Double_Click", resourceCulture);

    public static string DP => ResourceManager.GetString("DP", resourceCulture);

    public static string dR => ResourceManager.GetString("dR", resourceCulture);

    public static string Draw_Edges => ResourceManager.GetString("Draw_Edges", resourceCulture);

    public static string DrawDirection => ResourceManager.GetString("DrawDirection", resourceCulture);

    public static string Drawing_Add_Objects => ResourceManager.GetString("Drawing_Add_Objects", resourceCulture);

    public static string Drawing_Items => ResourceManager.GetString("Drawing_Items", resourceCulture);

    public static string Drive_to_Point => ResourceManager.GetString("Drive_to_Point", resourceCulture);

    public static string Driving___ => ResourceManager.GetString("Driving___", resourceCulture);

    public static string dTheta => ResourceManager.GetString("dTheta", resourceCulture);

    public static string Duplicate_Format => ResourceManager.GetString("Duplicate_Format", resourceCulture);

    public static string Duplidate_profile_name => ResourceManager.GetString("Duplidate_profile_name", resourceCulture);

    public static string dX => ResourceManager.GetString("dX", resourceCulture);

    public static string dY => ResourceManager.GetString("dY", resourceCulture);

    public static string dZ => ResourceManager.GetString("dZ", resourceCulture);

    public static string Edge_Nest => ResourceManager.GetString("Edge_Nest", resourceCulture);

    public static string EdgeFilterDistance => ResourceManager.GetString("EdgeFilterDistance", resourceCulture);

    public static string Edit_Direction => ResourceManager.GetString("Edit_Direction", resourceCulture);

    public static string Edit_GD_T_Check => ResourceManager.GetString("Edit_GD_T_Check", resourceCulture);

    public static string Edit_Normal => ResourceManager.GetString("Edit_Normal", resourceCulture);

    public static string Edit_Programmable_Buttons => ResourceManager.GetString("Edit_Programmable_Buttons", resourceCulture);

    public static string Edit_Report_Sections => ResourceManager.GetString("Edit_Report_Sections", resourceCulture);

    public static string Edit_Stop_Colors => ResourceManager.GetString("Edit_Stop_Colors", resourceCulture);

    public static string Edit_Tolerance => ResourceManager.GetString("Edit_Tolerance", resourceCulture);

    public static string Edit_Visible_Items => ResourceManager.GetString("Edit_Visible_Items", resourceCulture);

    public static string Edit_Watch_Window_Tolerances => ResourceManager.GetString("Edit_Watch_Window_Tolerances", resourceCulture);

    public static string EditRemoteProgrammableButtonsViewModel__0__Remote => ResourceManager.GetString("EditRemoteProgrammableButtonsViewModel__0__Remote", resourceCulture);

    public static string EnableGuidanceLabel => ResourceManager.GetString("EnableGuidanceLabel", resourceCulture);

    public static string EnableInstrumentCamera => ResourceManager.GetString("EnableInstrumentCamera", resourceCulture);

    public static string End_A => ResourceManager.GetString("End_A", resourceCulture);

    public static string End_Arrow => ResourceManager.GetString("End_Arrow", resourceCulture);

    public static string End_B => ResourceManager.GetString("End_B", resourceCulture);

    public static string Endpoint_Trim_Depth => ResourceManager.GetString("Endpoint_Trim_Depth", resourceCulture);

    public static string Endpoints => ResourceManager.GetString("Endpoints", resourceCulture);

    public static string EnterPassword => ResourceManager.GetString("EnterPassword", resourceCulture);

    public static string Entity_is_awaiting_recomputation_ => ResourceManager.GetString("Entity_is_awaiting_recomputation_", resourceCulture);

    public static string Entity_is_not_currently_valid_ => ResourceManager.GetString("Entity_is_not_currently_valid_", resourceCulture);

    public static string Error => ResourceManager.GetString("Error", resourceCulture);

    public static string Error_checking_license_ => ResourceManager.GetString("Error_checking_license_", resourceCulture);

    public static string Error_Color => ResourceManager.GetString("Error_Color", resourceCulture);

    public static string Error_Graph => ResourceManager.GetString("Error_Graph", resourceCulture);

    public static string Error_Message => ResourceManager.GetString("Error_Message", resourceCulture);

    public static string Error_Message__ => ResourceManager.GetString("Error_Message__", resourceCulture);

    public static string ErrorMagnitude => ResourceManager.GetString("ErrorMagnitude", resourceCulture);

    public static string Errors => ResourceManager.GetString("Errors", resourceCulture);

    public static string ErrorsZeroedIn => ResourceManager.GetString("ErrorsZeroedIn", resourceCulture);

    public static string Evenly_Spaced => ResourceManager.GetString("Evenly_Spaced", resourceCulture);

    public static string Execute_Automeasure => ResourceManager.GetString("Execute_Automeasure", resourceCulture);

    public static string Executing_script__ => ResourceManager.GetString("Executing_script__", resourceCulture);

    public static string Execution_cancelled_ => ResourceManager.GetString("Execution_cancelled_", resourceCulture);

    public static string Execution_completed_ => ResourceManager.GetString("Execution_completed_", resourceCulture);

    public static string Expansion_State => ResourceManager.GetString("Expansion_State", resourceCulture);

    public static string Export_Boundaries => ResourceManager.GetString("Export_Boundaries", resourceCulture);

    public static string Export_Direction => ResourceManager.GetString("Export_Direction", resourceCulture);

    public static string Export_Errors => ResourceManager.GetString("Export_Errors", resourceCulture);

    public static string Export_Everything => ResourceManager.GetString("Export_Everything", resourceCulture);

    public static string Export_Intensities => ResourceManager.GetString("Export_Intensities", resourceCulture);

    public static string Export_Items => ResourceManager.GetString("Export_Items", resourceCulture);

    public static string Export_QDAS => ResourceManager.GetString("Export_QDAS", resourceCulture);

    public static string Export_Qualities => ResourceManager.GetString("Export_Qualities", resourceCulture);

    public static string ExportToCad => ResourceManager.GetString("ExportToCad", resourceCulture);

    public static string ExportToCsv => ResourceManager.GetString("ExportToCsv", resourceCulture);

    public static string Extract_From_CAD => ResourceManager.GetString("Extract_From_CAD", resourceCulture);

    public static string Extract_From_Cloud => ResourceManager.GetString("Extract_From_Cloud", resourceCulture);

    public static string Extract_From_Mesh => ResourceManager.GetString("Extract_From_Mesh", resourceCulture);

    public static string ExtractGdtFromCAD => ResourceManager.GetString("ExtractGdtFromCAD", resourceCulture);

    public static string ExtractionMode_CadEdgePoints => ResourceManager.GetString("ExtractionMode_CadEdgePoints", resourceCulture);

    public static string ExtractionMode_CadGeneralSurface => ResourceManager.GetString("ExtractionMode_CadGeneralSurface", resourceCulture);

    public static string ExtractionMode_CadSurfacePoints => ResourceManager.GetString("ExtractionMode_CadSurfacePoints", resourceCulture);

    public static string ExtractionMode_Feature => ResourceManager.GetString("ExtractionMode_Feature", resourceCulture);

    public static string ExtractionMode_NominalGeometryFromPoints => ResourceManager.GetString("ExtractionMode_NominalGeometryFromPoints", resourceCulture);

    public static string Faces => ResourceManager.GetString("Faces", resourceCulture);

    public static string FactoryDefaults => ResourceManager.GetString("FactoryDefaults", resourceCulture);

    public static string Fahrenheit => ResourceManager.GetString("Fahrenheit", resourceCulture);

    public static string Fahrenheit_Abbreviated => ResourceManager.GetString("Fahrenheit_Abbreviated", resourceCulture);

    public static string Failed_to_Connect => ResourceManager.GetString("Failed_to_Connect", resourceCulture);

    public static string Feature_Extraction => ResourceManager.GetString("Feature_Extraction", resourceCulture);

    public static string Features_Origin => ResourceManager.GetString("Features_Origin", resourceCulture);

    public static string Fiberglass => ResourceManager.GetString("Fiberglass", resourceCulture);

    public static string Fields => ResourceManager.GetString("Fields", resourceCulture);

    public static string File_already_exists__Nothing_exported_ => ResourceManager.GetString("File_already_exists__Nothing_exported_", resourceCulture);

    public static string File_Not_Supported => ResourceManager.GetString("File_Not_Supported", resourceCulture);

    public static string File_Path_Is_Not_Valid => ResourceManager.GetString("File_Path_Is_Not_Valid", resourceCulture);

    public static string FileName => ResourceManager.GetString("FileName", resourceCulture);

    public static string FileSavedSuccessfully => ResourceManager.GetString("FileSavedSuccessfully", resourceCulture);

    public static string FillNonRegularHolesMethod => ResourceManager.GetString("FillNonRegularHolesMethod", resourceCulture);

    public static string First => ResourceManager.GetString("First", resourceCulture);

    public static string First_Pad_Actual => ResourceManager.GetString("First_Pad_Actual", resourceCulture);

    public static string First_Pad_Nominal => ResourceManager.GetString("First_Pad_Nominal", resourceCulture);

    public static string Fit_Details => ResourceManager.GetString("Fit_Details", resourceCulture);

    public static string Fit_Errors => ResourceManager.GetString("Fit_Errors", resourceCulture);

    public static string Fit_Settings => ResourceManager.GetString("Fit_Settings", resourceCulture);

    public static string Fit_Summary => ResourceManager.GetString("Fit_Summary", resourceCulture);

    public static string Fit_to_Cloud => ResourceManager.GetString("Fit_to_Cloud", resourceCulture);

    public static string Fit_To_Points => ResourceManager.GetString("Fit_To_Points", resourceCulture);

    public static string FitDetailsBindable_ShowSettings_Showing_worst__0__magnitudes__Click_to_change__ => ResourceManager.GetString("FitDetailsBindable_ShowSettings_Showing_worst__0__magnitudes__Click_to_change__", resourceCulture);

    public static string FitToPointsAndClouds => ResourceManager.GetString("FitToPointsAndClouds", resourceCulture);

    public static string Flat_Nest => ResourceManager.GetString("Flat_Nest", resourceCulture);

    public static string Focal_Length => ResourceManager.GetString("Focal_Length", resourceCulture);

    public static string FocalPoint => ResourceManager.GetString("FocalPoint", resourceCulture);

    public static string Focus => ResourceManager.GetString("Focus", resourceCulture);

    public static string Freeze_Thaw => ResourceManager.GetString("Freeze_Thaw", resourceCulture);

    public static string From_CTE => ResourceManager.GetString("From_CTE", resourceCulture);

    public static string From_Features => ResourceManager.GetString("From_Features", resourceCulture);

    public static string From_Instrument => ResourceManager.GetString("From_Instrument", resourceCulture);

    public static string From_Measured => ResourceManager.GetString("From_Measured", resourceCulture);

    public static string From_Object => ResourceManager.GetString("From_Object", resourceCulture);

    public static string From_Object_Axis => ResourceManager.GetString("From_Object_Axis", resourceCulture);

    public static string From_Scale_Bar => ResourceManager.GetString("From_Scale_Bar", resourceCulture);

    public static string FromTangentLinesAtRadius => ResourceManager.GetString("FromTangentLinesAtRadius", resourceCulture);

    public static string Frozen => ResourceManager.GetString("Frozen", resourceCulture);

    public static string GarrolorAreaScanner_Zeus => ResourceManager.GetString("GarrolorAreaScanner_Zeus", resourceCulture);

    public static string GarrolorArmScanner => ResourceManager.GetString("GarrolorArmScanner", resourceCulture);

    public static string GarrolorASScanner => ResourceManager.GetString("GarrolorASScanner", resourceCulture);

    public static string GD_T_Editor => ResourceManager.GetString("GD_T_Editor", resourceCulture);

    public static string Gdt => ResourceManager.GetString("Gdt", resourceCulture);

    public static string GDTCircularity => ResourceManager.GetString("GDTCircularity", resourceCulture);

    public static string GDTCircularRunout => ResourceManager.GetString("GDTCircularRunout", resourceCulture);

    public static string GDTCompositeLineProfile => ResourceManager.GetString("GDTCompositeLineProfile", resourceCulture);

    public static string GDTCompositeSurfaceProfile => ResourceManager.GetString("GDTCompositeSurfaceProfile", resourceCulture);

    public static string GDTCompositeTruePosition => ResourceManager.GetString("GDTCompositeTruePosition", resourceCulture);

    public static string GDTConcentricity => ResourceManager.GetString("GDTConcentricity", resourceCulture);

    public static string GDTCylindricity => ResourceManager.GetString("GDTCylindricity", resourceCulture);

    public static string GDTDiameter => ResourceManager.GetString("GDTDiameter", resourceCulture);

    public static string GDTFlatness => ResourceManager.GetString("GDTFlatness", resourceCulture);

    public static string GDTLineProfile => ResourceManager.GetString("GDTLineProfile", resourceCulture);

    public static string GDTParallelism => ResourceManager.GetString("GDTParallelism", resourceCulture);

    public static string GDTPerpendicularity => ResourceManager.GetString("GDTPerpendicularity", resourceCulture);

    public static string GDTRadius => ResourceManager.GetString("GDTRadius", resourceCulture);

    public static string GDTStraightness => ResourceManager.GetString("GDTStraightness", resourceCulture);

    public static string GDTSymmetry => ResourceManager.GetString("GDTSymmetry", resourceCulture);

    public static string GDTTotalRunout => ResourceManager.GetString("GDTTotalRunout", resourceCulture);

    public static string GDTTruePosition => ResourceManager.GetString("GDTTruePosition", resourceCulture);

    public static string GDTWidth => ResourceManager.GetString("GDTWidth", resourceCulture);

    public static string General_license_error___Please_contact_customer_support_ => ResourceManager.GetString("General_license_error___Please_contact_customer_support_", resourceCulture);

    public static string Getting_Started => ResourceManager.GetString("Getting_Started", resourceCulture);

    public static string Glass => ResourceManager.GetString("Glass", resourceCulture);

    public static string Gons_Abbreviated => ResourceManager.GetString("Gons_Abbreviated", resourceCulture);

    public static string Granite => ResourceManager.GetString("Granite", resourceCulture);

    public static string Graphite_CommCarbonFiber => ResourceManager.GetString("Graphite_CommCarbonFiber", resourceCulture);

    public static string Grid_Size => ResourceManager.GetString("Grid_Size", resourceCulture);

    public static string Guidance => ResourceManager.GetString("Guidance", resourceCulture);

    public static string Guide_Points => ResourceManager.GetString("Guide_Points", resourceCulture);

    public static string Hardpoint => ResourceManager.GetString("Hardpoint", resourceCulture);

    public static string Hardpoints => ResourceManager.GetString("Hardpoints", resourceCulture);

    public static string Hardware_Details => ResourceManager.GetString("Hardware_Details", resourceCulture);

    public static string HemmedEdge => ResourceManager.GetString("HemmedEdge", resourceCulture);

    public static string High_Tol => ResourceManager.GetString("High_Tol", resourceCulture);

    public static string High_Tolerance => ResourceManager.GetString("High_Tolerance", resourceCulture);

    public static string High_Warning_Offset => ResourceManager.GetString("High_Warning_Offset", resourceCulture);

    public static string Highest_PlaneFitType => ResourceManager.GetString("Highest_PlaneFitType", resourceCulture);

    public static string HighLowPoints => ResourceManager.GetString("HighLowPoints", resourceCulture);

    public static string How_To_Manipulate_The_View => ResourceManager.GetString("How_To_Manipulate_The_View", resourceCulture);

    public static string Humidity => ResourceManager.GetString("Humidity", resourceCulture);

    public static string Ignore_Edge_Projections => ResourceManager.GetString("Ignore_Edge_Projections", resourceCulture);

    public static string IgnoreScanDirections => ResourceManager.GetString("IgnoreScanDirections", resourceCulture);

    public static string Image => ResourceManager.GetString("Image", resourceCulture);

    public static string ImportUnitlessCadIn => ResourceManager.GetString("ImportUnitlessCadIn", resourceCulture);

    public static string Inches => ResourceManager.GetString("Inches", resourceCulture);

    public static string Inches_Abbreviated => ResourceManager.GetString("Inches_Abbreviated", resourceCulture);

    public static string InchesOfMercury => ResourceManager.GetString("InchesOfMercury", resourceCulture);

    public static string InchesOfMercury_Abbreviated => ResourceManager.GetString("InchesOfMercury_Abbreviated", resourceCulture);

    public static string InchesOfWater => ResourceManager.GetString("InchesOfWater", resourceCulture);

    public static string Include => ResourceManager.GetString("Include", resourceCulture);

    public static string Included_Angle => ResourceManager.GetString("Included_Angle", resourceCulture);

    public static string Inconel => ResourceManager.GetString("Inconel", resourceCulture);

    public static string IncorrectPassword => ResourceManager.GetString("IncorrectPassword", resourceCulture);

    public static string Increment_Filename => ResourceManager.GetString("Increment_Filename", resourceCulture);

    public static string Information => ResourceManager.GetString("Information", resourceCulture);

    public static string InitialStitchingOverlap => ResourceManager.GetString("InitialStitchingOverlap", resourceCulture);

    public static string Input => ResourceManager.GetString("Input", resourceCulture);

    public static string InputPointCount => ResourceManager.GetString("InputPointCount", resourceCulture);

    public static string Inputs => ResourceManager.GetString("Inputs", resourceCulture);

    public static string Inside => ResourceManager.GetString("Inside", resourceCulture);

    public static string Inspire_Settings_Discrepancy => ResourceManager.GetString("Inspire_Settings_Discrepancy", resourceCulture);

    public static string InspirePythonFile => ResourceManager.GetString("InspirePythonFile", resourceCulture);

    public static string Instrument => ResourceManager.GetString("Instrument_", resourceCulture);

    public static string Instrument_Settings => ResourceManager.GetString("Instrument_Settings", resourceCulture);

    public static string InsufficientPointPairsText => ResourceManager.GetString("InsufficientPointPairsText", resourceCulture);

    public static string Intensities => ResourceManager.GetString("Intensities", resourceCulture);

    public static string Intensity => ResourceManager.GetString("Intensity", resourceCulture);

    public static string Interface => ResourceManager.GetString("Interface", resourceCulture);

    public static string Intersection => ResourceManager.GetString("Intersection", resourceCulture);

    public static string Intl_Date_Format => ResourceManager.GetString("Intl_Date_Format", resourceCulture);

    public static string Invalid => ResourceManager.GetString("Invalid", resourceCulture);

    public static string InvalidAverageEdgeLength => ResourceManager.GetString("InvalidAverageEdgeLength", resourceCulture);

    public static string InvalidDescription => ResourceManager.GetString("InvalidDescription", resourceCulture);

    public static string InvalidSmallestHoleDiameter => ResourceManager.GetString("InvalidSmallestHoleDiameter", resourceCulture);

    public static string Invar => ResourceManager.GetString("Invar", resourceCulture);

    public static string Inward => ResourceManager.GetString("Inward", resourceCulture);

    public static string InwardNormal => ResourceManager.GetString("InwardNormal", resourceCulture);

    public static string iProbe_6D => ResourceManager.GetString("iProbe_6D", resourceCulture);

    public static string Is_Inclusion => ResourceManager.GetString("Is_Inclusion", resourceCulture);

    public static string iScan => ResourceManager.GetString("iScan", resourceCulture);

    public static string IterateMeasProfile => ResourceManager.GetString("IterateMeasProfile", resourceCulture);

    public static string IterateSelectableTarget => ResourceManager.GetString("IterateSelectableTarget", resourceCulture);

    public static string IterateSelTargTooling => ResourceManager.GetString("IterateSelTargTooling", resourceCulture);

    public static string Japanese_Date_Format => ResourceManager.GetString("Japanese_Date_Format", resourceCulture);

    public static string Job_Name => ResourceManager.GetString("Job_Name", resourceCulture);

    public static string Kilometers_Abbreviated => ResourceManager.GetString("Kilometers_Abbreviated", resourceCulture);

    public static string Kirksite => ResourceManager.GetString("Kirksite", resourceCulture);

    public static string Kovar => ResourceManager.GetString("Kovar", resourceCulture);

    public static string Kreon_Scanner => ResourceManager.GetString("Kreon_Scanner", resourceCulture);

    public static string Label_Rotation => ResourceManager.GetString("Label_Rotation", resourceCulture);

    public static string LabelDensity => ResourceManager.GetString("LabelDensity", resourceCulture);

    public static string LabelMagnification => ResourceManager.GetString("LabelMagnification", resourceCulture);

    public static string LandscapePageOrientation => ResourceManager.GetString("LandscapePageOrientation", resourceCulture);

    public static string Large_Point_Import => ResourceManager.GetString("Large_Point_Import", resourceCulture);

    public static string Large_Point_Import_Message => ResourceManager.GetString("Large_Point_Import_Message", resourceCulture);

    public static string LasScanner => ResourceManager.GetString("LasScanner", resourceCulture);

    public static string Least_Material_Condition => ResourceManager.GetString("Least_Material_Condition", resourceCulture);

    public static string Least_Squares_FitType => ResourceManager.GetString("Least_Squares_FitType", resourceCulture);

    public static string Length_Decimals => ResourceManager.GetString("Length_Decimals", resourceCulture);

    public static string Length_Units => ResourceManager.GetString("Length_Units", resourceCulture);

    public static string LengthOffset => ResourceManager.GetString("LengthOffset", resourceCulture);

    public static string LengthX => ResourceManager.GetString("LengthX", resourceCulture);

    public static string LengthXY => ResourceManager.GetString("LengthXY", resourceCulture);

    public static string LengthXZ => ResourceManager.GetString("LengthXZ", resourceCulture);

    public static string LengthY => ResourceManager.GetString("LengthY", resourceCulture);

    public static string LengthYZ => ResourceManager.GetString("LengthYZ", resourceCulture);

    public static string LengthZ => ResourceManager.GetString("LengthZ", resourceCulture);

    public static string Level => ResourceManager.GetString("Level", resourceCulture);

    public static string Level_Compensator => ResourceManager.GetString("Level_Compensator", resourceCulture);

    public static string Level_Monitor => ResourceManager.GetString("Level_Monitor", resourceCulture);

    public static string License_Activation => ResourceManager.GetString("License_Activation", resourceCulture);

    public static string License_Error__ => ResourceManager.GetString("License_Error__", resourceCulture);

    public static string License_Expiration_Warning => ResourceManager.GetString("License_Expiration_Warning", resourceCulture);

    public static string License_has_been_deactivated_ => ResourceManager.GetString("License_has_been_deactivated_", resourceCulture);

    public static string License_Invalid__ => ResourceManager.GetString("License_Invalid__", resourceCulture);

    public static string Light => ResourceManager.GetString("Light", resourceCulture);

    public static string Line_Circle_Intersection => ResourceManager.GetString("Line_Circle_Intersection", resourceCulture);

    public static string Line_Cone_Intersection => ResourceManager.GetString("Line_Cone_Intersection", resourceCulture);

    public static string Line_Cylinder_Intersection => ResourceManager.GetString("Line_Cylinder_Intersection", resourceCulture);

    public static string Line_Projected_to_Plane => ResourceManager.GetString("Line_Projected_to_Plane", resourceCulture);

    public static string Line_Scan => ResourceManager.GetString("Line_Scan", resourceCulture);

    public static string Line_Scan_Filter => ResourceManager.GetString("Line_Scan_Filter", resourceCulture);

    public static string Line_to_Line__Mutual_Perpendicular_Midpoint => ResourceManager.GetString("Line_to_Line__Mutual_Perpendicular_Midpoint", resourceCulture);

    public static string Line_to_Line_Bisector => ResourceManager.GetString("Line_to_Line_Bisector", resourceCulture);

    public static string Line_to_Plane_Intersection => ResourceManager.GetString("Line_to_Plane_Intersection", resourceCulture);

    public static string linear => ResourceManager.GetString("linear", resourceCulture);

    public static string LineScanPerimeterType => ResourceManager.GetString("LineScanPerimeterType", resourceCulture);

    public static string Locator_Point => ResourceManager.GetString("Locator_Point", resourceCulture);

    public static string LockRadius => ResourceManager.GetString("LockRadius", resourceCulture);

    public static string Long_Hold => ResourceManager.GetString("Long_Hold", resourceCulture);

    public static string Low_Limit => ResourceManager.GetString("Low_Limit", resourceCulture);

    public static string Low_Point => ResourceManager.GetString("Low_Point", resourceCulture);

    public static string Low_Tol => ResourceManager.GetString("Low_Tol", resourceCulture);

    public static string Low_Tolerance => ResourceManager.GetString("Low_Tolerance", resourceCulture);

    public static string Low_Warning_Offset => ResourceManager.GetString("Low_Warning_Offset", resourceCulture);

    public static string Lowest_PlaneFitType => ResourceManager.GetString("Lowest_PlaneFitType", resourceCulture);

    public static string Magnesium_Alloy => ResourceManager.GetString("Magnesium_Alloy", resourceCulture);

    public static string Magnitude => ResourceManager.GetString("Magnitude", resourceCulture);

    public static string Major_Diameter => ResourceManager.GetString("Major_Diameter", resourceCulture);

    public static string Major_Radius => ResourceManager.GetString("Major_Radius", resourceCulture);

    public static string Make_Active => ResourceManager.GetString("Make_Active", resourceCulture);

    public static string Make_Cloud_from_Cloud_Points => ResourceManager.GetString("Make_Cloud_from_Cloud_Points", resourceCulture);

    public static string Make_Measurement_Target => ResourceManager.GetString("Make_Measurement_Target", resourceCulture);

    public static string Make_Vectors_ => ResourceManager.GetString("Make_Vectors_", resourceCulture);

    public static string MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane__ => ResourceManager.GetString("MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane__", resourceCulture);

    public static string MakeNewOffsetPlanesViewModel_ExtractPlane_Extracted_Plane => ResourceManager.GetString("MakeNewOffsetPlanesViewModel_ExtractPlane_Extracted_Plane", resourceCulture);

    public static string MakeSectionCuts => ResourceManager.GetString("MakeSectionCuts", resourceCulture);

    public static string Manual_License_Activation => ResourceManager.GetString("Manual_License_Activation", resourceCulture);

    public static string Manually_Adjust_Weather => ResourceManager.GetString("Manually_Adjust_Weather", resourceCulture);

    public static string Manufacturer => ResourceManager.GetString("Manufacturer", resourceCulture);

    public static string MatchByInputOrder => ResourceManager.GetString("MatchByInputOrder", resourceCulture);

    public static string Material => ResourceManager.GetString("Material", resourceCulture);

    public static string Max___0___RMS___1_ => ResourceManager.GetString("Max___0___RMS___1_", resourceCulture);

    public static string Max_Abs_Error => ResourceManager.GetString("Max_Abs_Error", resourceCulture);

    public static string Max_Absolute_Error => ResourceManager.GetString("Max_Absolute_Error", resourceCulture);

    public static string Max_Error => ResourceManager.GetString("Max_Error", resourceCulture);

    public static string Max_Error___0__ => ResourceManager.GetString("Max_Error___0__", resourceCulture);

    public static string Max_Error__Best_Fit_ => ResourceManager.GetString("Max_Error__Best_Fit_", resourceCulture);

    public static string Max_Error__Best_Fit_Scale_Free____0__ => ResourceManager.GetString("Max_Error__Best_Fit_Scale_Free____0__", resourceCulture);

    public static string Max_Iterations => ResourceManager.GetString("Max_Iterations", resourceCulture);

    public static string Max_Length => ResourceManager.GetString("Max_Length", resourceCulture);

    public static string Max_Point_Count => ResourceManager.GetString("Max_Point_Count", resourceCulture);

    public static string Max_Points => ResourceManager.GetString("Max_Points", resourceCulture);

    public static string Max_Tolerance => ResourceManager.GetString("Max_Tolerance", resourceCulture);

    public static string MaxAbs => ResourceManager.GetString("MaxAbs", resourceCulture);

    public static string MaxDeviation => ResourceManager.GetString("MaxDeviation", resourceCulture);

    public static string MaxHoleElongationRatio => ResourceManager.GetString("MaxHoleElongationRatio", resourceCulture);

    public static string Maximum__abs_ => ResourceManager.GetString("Maximum__abs_", resourceCulture);

    public static string Maximum_Material_Condition => ResourceManager.GetString("Maximum_Material_Condition", resourceCulture);

    public static string Measured_Cloud_Mesh => ResourceManager.GetString("Measured_Cloud_Mesh", resourceCulture);

    public static string Measured_Geometry => ResourceManager.GetString("Measured_Geometry", resourceCulture);

    public static string Measured_Value => ResourceManager.GetString("Measured_Value", resourceCulture);

    public static string Measurement_Spacing => ResourceManager.GetString("Measurement_Spacing", resourceCulture);

    public static string Measurement_Stopped => ResourceManager.GetString("Measurement_Stopped", resourceCulture);

    public static string Measurement_Time => ResourceManager.GetString("Measurement_Time", resourceCulture);

    public static string Measurement_was_outside_of_guidance_envelope_ => ResourceManager.GetString("Measurement_was_outside_of_guidance_envelope_", resourceCulture);

    public static string Measurements => ResourceManager.GetString("Measurements", resourceCulture);

    public static string MeasurementTargetInvalidForMeasurementType => ResourceManager.GetString("MeasurementTargetInvalidForMeasurementType", resourceCulture);

    public static string Measuring___ => ResourceManager.GetString("Measuring___", resourceCulture);

    public static string Medium => ResourceManager.GetString("Medium", resourceCulture);

    public static string Mesh_Extraction => ResourceManager.GetString("Mesh_Extraction", resourceCulture);

    public static string Mesh_Settings => ResourceManager.GetString("Mesh_Settings", resourceCulture);

    public static string MeshExtraction => ResourceManager.GetString("MeshExtraction", resourceCulture);

    public static string Message => ResourceManager.GetString("Message", resourceCulture);

    public static string Metadata => ResourceManager.GetString("Metadata", resourceCulture);

    public static string Meters => ResourceManager.GetString("Meters", resourceCulture);

    public static string Microns => ResourceManager.GetString("Microns", resourceCulture);

    public static string Microns_Abbreviated => ResourceManager.GetString("Microns_Abbreviated", resourceCulture);

    public static string Millibar => ResourceManager.GetString("Millibar", resourceCulture);

    public static string Millibar_Abbreviated => ResourceManager.GetString("Millibar_Abbreviated", resourceCulture);

    public static string Millimeters => ResourceManager.GetString("Millimeters", resourceCulture);

    public static string Millimeters_Abbreviated => ResourceManager.GetString("Millimeters_Abbreviated", resourceCulture);

    public static string MillimetersofMercury => ResourceManager.GetString("MillimetersofMercury", resourceCulture);

    public static string MillimetersofMercury_Abbreviated => ResourceManager.GetString("MillimetersofMercury_Abbreviated", resourceCulture);

    public static string Milliradians => ResourceManager.GetString("Milliradians", resourceCulture);

    public static string Milliradians_Abbreviated => ResourceManager.GetString("Milliradians_Abbreviated", resourceCulture);

    public static string Milliseconds => ResourceManager.GetString("Milliseconds", resourceCulture);

    public static string Min_Error => ResourceManager.GetString("Min_Error", resourceCulture);

    public static string Min_Length => ResourceManager.GetString("Min_Length", resourceCulture);

    public static string Minimum_Circumscribed => ResourceManager.GetString("Minimum_Circumscribed", resourceCulture);

    public static string Minor_Diameter => ResourceManager.GetString("Minor_Diameter", resourceCulture);

    public static string Minor_Radius => ResourceManager.GetString("Minor_Radius", resourceCulture);

    public static string Minus => ResourceManager.GetString("Minus", resourceCulture);

    public static string Minus3SigmaVal => ResourceManager.GetString("Minus3SigmaVal", resourceCulture);

    public static string Mirror => ResourceManager.GetString("Mirror", resourceCulture);

    public static string Missing_Alignment_Point => ResourceManager.GetString("Missing_Alignment_Point", resourceCulture);

    public static string Move_Many => ResourceManager.GetString("Move_Many", resourceCulture);

    public static string Move_the_item_to_a_different_location_in_your_Drawing_ => ResourceManager.GetString("Move_the_item_to_a_different_location_in_your_Drawing_", resourceCulture);

    public static string MultipleObjects => ResourceManager.GetString("MultipleObjects", resourceCulture);

    public static string New_features_must_be_added_to_Control_ => ResourceManager.GetString("New_features_must_be_added_to_Control_", resourceCulture);

    public static string New_Instrument => ResourceManager.GetString("New_Instrument", resourceCulture);

    public static string New_Tooling => ResourceManager.GetString("New_Tooling", resourceCulture);

    public static string Newer_Settings_Found => ResourceManager.GetString("Newer_Settings_Found", resourceCulture);

    public static string NewSettingProfile => ResourceManager.GetString("NewSettingProfile", resourceCulture);

    public static string NewSettingsMessage => ResourceManager.GetString("NewSettingsMessage", resourceCulture);

    public static string Next_Action => ResourceManager.GetString("Next_Action", resourceCulture);

    public static string Next_Feature_Name => ResourceManager.GetString("Next_Feature_Name", resourceCulture);

    public static string Next_Point_Name => ResourceManager.GetString("Next_Point_Name", resourceCulture);

    public static string Nickel200 => ResourceManager.GetString("Nickel200", resourceCulture);

    public static string No_Acquisition_Modes => ResourceManager.GetString("No_Acquisition_Modes", resourceCulture);

    public static string No_Alignment_Selected => ResourceManager.GetString("No_Alignment_Selected", resourceCulture);

    public static string No_Colorized_Settings_Profiles_Found => ResourceManager.GetString("No_Colorized_Settings_Profiles_Found", resourceCulture);

    public static string No_Data => ResourceManager.GetString("No_Data", resourceCulture);

    public static string No_Drawing_Selected => ResourceManager.GetString("No_Drawing_Selected", resourceCulture);

    public static string No_license_available___License_data_required_from_user_ => ResourceManager.GetString("No_license_available___License_data_required_from_user_", resourceCulture);

    public static string No_QDAS_Characteristics_To_Export => ResourceManager.GetString("No_QDAS_Characteristics_To_Export", resourceCulture);

    public static string NoAlignmentError => ResourceManager.GetString("NoAlignmentError", resourceCulture);

    public static string NoDatafieldError => ResourceManager.GetString("NoDatafieldError", resourceCulture);

    public static string NoDataFieldSelected => ResourceManager.GetString("NoDataFieldSelected", resourceCulture);

    public static string NoDetailsAvailable => ResourceManager.GetString("NoDetailsAvailable", resourceCulture);

    public static string NoDrawingError => ResourceManager.GetString("NoDrawingError", resourceCulture);

    public static string Noise_Magnitude => ResourceManager.GetString("Noise_Magnitude", resourceCulture);

    public static string NomAxisToActualCenter => ResourceManager.GetString("NomAxisToActualCenter", resourceCulture);

    public static string Nominal_Best_Fit_Details => ResourceManager.GetString("Nominal_Best_Fit_Details", resourceCulture);

    public static string Nominal_Length => ResourceManager.GetString("Nominal_Length", resourceCulture);

    public static string Nominal_or_World => ResourceManager.GetString("Nominal_or_World", resourceCulture);

    public static string Nominal_Points => ResourceManager.GetString("Nominal_Points", resourceCulture);

    public static string NominalsFixedLabel => ResourceManager.GetString("NominalsFixedLabel", resourceCulture);

    public static string None_Regardless_of_Feature_Size => ResourceManager.GetString("None_Regardless_of_Feature_Size", resourceCulture);

    public static string NoOutOfToleranceValuesToReport => ResourceManager.GetString("NoOutOfToleranceValuesToReport", resourceCulture);

    public static string Normal => ResourceManager.GetString("Normal", resourceCulture);

    public static string Normal_aka_Regular => ResourceManager.GetString("Normal_aka_Regular", resourceCulture);

    public static string Not_a_valid__0__address => ResourceManager.GetString("Not_a_valid__0__address", resourceCulture);

    public static string Not_valid_IP_address => ResourceManager.GetString("Not_valid_IP_address", resourceCulture);

    public static string Not_Yet_Saved => ResourceManager.GetString("Not_Yet_Saved", resourceCulture);

    public static string NotForResale => ResourceManager.GetString("NotForResale", resourceCulture);

    public static string Nothing => ResourceManager.GetString("Nothing", resourceCulture);

    public static string NoWritePermissionsForAutobackupError => ResourceManager.GetString("NoWritePermissionsForAutobackupError", resourceCulture);

    public static string Number_of_Passes => ResourceManager.GetString("Number_of_Passes", resourceCulture);

    public static string Number_of_Stops => ResourceManager.GetString("Number_of_Stops", resourceCulture);

    public static string Nylon => ResourceManager.GetString("Nylon", resourceCulture);

    public static string Object_End_A => ResourceManager.GetString("Object_End_A", resourceCulture);

    public static string Object_End_B => ResourceManager.GetString("Object_End_B", resourceCulture);

    public static string Object_Midpoint => ResourceManager.GetString("Object_Midpoint", resourceCulture);

    public static string ObjectsToRecompute => ResourceManager.GetString("ObjectsToRecompute", resourceCulture);

    public static string Offline_for_an_extended_period_of_time___Please_go_online_so_that_we_can_renew_the_lease_for_the_specified_license_ => ResourceManager.GetString("Offline_for_an_extended_period_of_time___Please_go_online_so_that_we_can_renew_the_lease_for_the_specified_license_", resourceCulture);

    public static string Offset => ResourceManager.GetString("Offset", resourceCulture);

    public static string Offset_Along_Normal => ResourceManager.GetString("Offset_Along_Normal", resourceCulture);

    public static string Offset_Amount => ResourceManager.GetString("Offset_Amount", resourceCulture);

    public static string Offset_in_Projection_Plane => ResourceManager.GetString("Offset_in_Projection_Plane", resourceCulture);

    public static string Offset_Plane => ResourceManager.GetString("Offset_Plane", resourceCulture);

    public static string OffsetHandling => ResourceManager.GetString("OffsetHandling", resourceCulture);

    public static string Offsets => ResourceManager.GetString("Offsets", resourceCulture);

    public static string Only_show_out_of_tolerance => ResourceManager.GetString("Only_show_out_of_tolerance", resourceCulture);

    public static string Opposed_Points_Tolerance => ResourceManager.GetString("Opposed_Points_Tolerance", resourceCulture);

    public static string Opposite_Angle => ResourceManager.GetString("Opposite_Angle", resourceCulture);

    public static string Opposite_Bisector_Plane => ResourceManager.GetString("Opposite_Bisector_Plane", resourceCulture);

    public static string Options => ResourceManager.GetString("Options", resourceCulture);

    public static string Origin => ResourceManager.GetString("Origin", resourceCulture);

    public static string Origin__Optional_ => ResourceManager.GetString("Origin__Optional_", resourceCulture);

    public static string Origin_Input => ResourceManager.GetString("Origin_Input", resourceCulture);

    public static string Origin_Teritiary => ResourceManager.GetString("Origin_Teritiary", resourceCulture);

    public static string Outlier_Rejection => ResourceManager.GetString("Outlier_Rejection", resourceCulture);

    public static string OutputMode => ResourceManager.GetString("OutputMode", resourceCulture);

    public static string Outside => ResourceManager.GetString("Outside", resourceCulture);

    public static string Outward => ResourceManager.GetString("Outward", resourceCulture);

    public static string Overall => ResourceManager.GetString("Overall", resourceCulture);

    public static string Overall_Weight => ResourceManager.GetString("Overall_Weight", resourceCulture);

    public static string Overconstrained => ResourceManager.GetString("Overconstrained", resourceCulture);

    public static string OverrideOffset => ResourceManager.GetString("OverrideOffset", resourceCulture);

    public static string Overwrite => ResourceManager.GetString("Overwrite", resourceCulture);

    public static string Overwrite_Existing => ResourceManager.GetString("Overwrite_Existing", resourceCulture);

    public static string Pad_Radius => ResourceManager.GetString("Pad_Radius", resourceCulture);

    public static string Page_Number => ResourceManager.GetString("Page_Number", resourceCulture);

    public static string Page_Total => ResourceManager.GetString("Page_Total", resourceCulture);

    public static string PairsMustBeBalancedText => ResourceManager.GetString("PairsMustBeBalancedText", resourceCulture);

    public static string Paraboloid => ResourceManager.GetString("Paraboloid", resourceCulture);

    public static string Parallel_Through_Point => ResourceManager.GetString("Parallel_Through_Point", resourceCulture);

    public static string Part_Description => ResourceManager.GetString("Part_Description", resourceCulture);

    public static string Part_Description_not_defined_by_user_ => ResourceManager.GetString("Part_Description_not_defined_by_user_", resourceCulture);

    public static string Part_Name => ResourceManager.GetString("Part_Name", resourceCulture);

    public static string Part_Number => ResourceManager.GetString("Part_Number", resourceCulture);

    public static string Part_Temperature => ResourceManager.GetString("Part_Temperature", resourceCulture);

    public static string PartNumber_not_defined_by_user_ => ResourceManager.GetString("PartNumber_not_defined_by_user_", resourceCulture);

    public static string Pass1 => ResourceManager.GetString("Pass1", resourceCulture);

    public static string Pass_Status => ResourceManager.GetString("Pass_Status", resourceCulture);

    public static string PasswordsDoNotMatch => ResourceManager.GetString("PasswordsDoNotMatch", resourceCulture);

    public static string Patch_Scan => ResourceManager.GetString("Patch_Scan", resourceCulture);

    public static string PatternAngles => ResourceManager.GetString("PatternAngles", resourceCulture);

    public static string PatternRadii => ResourceManager.GetString("PatternRadii", resourceCulture);

    public static string Per_Unit_Area => ResourceManager.GetString("Per_Unit_Area", resourceCulture);

    public static string Percent => ResourceManager.GetString("Percent", resourceCulture);

    public static string Performance_Warning => ResourceManager.GetString("Performance_Warning", resourceCulture);

    public static string PeriodicLicenseCheckFailMessage => ResourceManager.GetString("PeriodicLicenseCheckFailMessage", resourceCulture);

    public static string Perpetual_license_period_has_expired_ => ResourceManager.GetString("Perpetual_license_period_has_expired_", resourceCulture);

    public static string Phosphor_ColdRolled => ResourceManager.GetString("Phosphor_ColdRolled", resourceCulture);

    public static string Phosphor_SpringTemper => ResourceManager.GetString("Phosphor_SpringTemper", resourceCulture);

    public static string Picas_Abbreviated => ResourceManager.GetString("Picas_Abbreviated", resourceCulture);

    public static string Pin_Nest => ResourceManager.GetString("Pin_Nest", resourceCulture);

    public static string Placement => ResourceManager.GetString("Placement", resourceCulture);

    public static string Planar => ResourceManager.GetString("Planar", resourceCulture);

    public static string Plane => ResourceManager.GetString("Plane", resourceCulture);

    public static string Plane_Circle_Intersection => ResourceManager.GetString("Plane_Circle_Intersection", resourceCulture);

    public static string Plane_Offset => ResourceManager.GetString("Plane_Offset", resourceCulture);

    public static string Plane_Sphere_Intersection => ResourceManager.GetString("Plane_Sphere_Intersection", resourceCulture);

    public static string Plane_to_Plane_Bisector => ResourceManager.GetString("Plane_to_Plane_Bisector", resourceCulture);

    public static string Plane_to_Plane_Intersection => ResourceManager.GetString("Plane_to_Plane_Intersection", resourceCulture);

    public static string Planes => ResourceManager.GetString("Planes", resourceCulture);

    public static string PlaybackError => ResourceManager.GetString("PlaybackError", resourceCulture);

    public static string PleaseEnterDescription => ResourceManager.GetString("PleaseEnterDescription", resourceCulture);

    public static string Plus3SigmaVal => ResourceManager.GetString("Plus3SigmaVal", resourceCulture);

    public static string Point_and_Direction => ResourceManager.GetString("Point_and_Direction", resourceCulture);

    public static string Point_At => ResourceManager.GetString("Point_At", resourceCulture);

    public static string Point_Count => ResourceManager.GetString("Point_Count", resourceCulture);

    public static string Point_Group => ResourceManager.GetString("Point_Group", resourceCulture);

    public static string Point_name_already_in_use_ => ResourceManager.GetString("Point_name_already_in_use_", resourceCulture);

    public static string Point_Offset => ResourceManager.GetString("Point_Offset", resourceCulture);

    public static string Point_Projected_to_Line => ResourceManager.GetString("Point_Projected_to_Line", resourceCulture);

    public static string Point_Retro_Probe_End_Type => ResourceManager.GetString("Point_Retro_Probe_End_Type", resourceCulture);

    public static string Point_Size => ResourceManager.GetString("Point_Size", resourceCulture);

    public static string PointExtraction => ResourceManager.GetString("PointExtraction", resourceCulture);

    public static string PointGroup => ResourceManager.GetString("PointGroup", resourceCulture);

    public static string Points_Abbreviated => ResourceManager.GetString("Points_Abbreviated", resourceCulture);

    public static string PointsFeaturesText => ResourceManager.GetString("PointsFeaturesText", resourceCulture);

    public static string Position => ResourceManager.GetString("Position", resourceCulture);

    public static string PositionOffset => ResourceManager.GetString("PositionOffset", resourceCulture);

    public static string Power_Over_Ethernet => ResourceManager.GetString("Power_Over_Ethernet", resourceCulture);

    public static string Pre_Condition => ResourceManager.GetString("Pre_Condition", resourceCulture);

    public static string Precondition__ => ResourceManager.GetString("Precondition__", resourceCulture);

    public static string Prefix_Timestamp => ResourceManager.GetString("Prefix_Timestamp", resourceCulture);

    public static string Preset_Name => ResourceManager.GetString("Preset_Name", resourceCulture);

    public static string Pressure => ResourceManager.GetString("Pressure", resourceCulture);

    public static string Pressure_Decimals => ResourceManager.GetString("Pressure_Decimals", resourceCulture);

    public static string Preview => ResourceManager.GetString("Preview", resourceCulture);

    public static string Previous_Action => ResourceManager.GetString("Previous_Action", resourceCulture);

    public static string Primary_Secondary_Tertiary_Features => ResourceManager.GetString("Primary_Secondary_Tertiary_Features", resourceCulture);

    public static string Probed => ResourceManager.GetString("Probed", resourceCulture);

    public static string ProbingDirection => ResourceManager.GetString("ProbingDirection", resourceCulture);

    public static string Processing => ResourceManager.GetString("Processing", resourceCulture);

    public static string Product_Activation => ResourceManager.GetString("Product_Activation", resourceCulture);

    public static string Program__0_ => ResourceManager.GetString("Program__0_", resourceCulture);

    public static string Programmable_button_is_using_an_Action_that_no_longer_exists_ => ResourceManager.GetString("Programmable_button_is_using_an_Action_that_no_longer_exists_", resourceCulture);

    public static string Project_Information => ResourceManager.GetString("Project_Information", resourceCulture);

    public static string Project_To => ResourceManager.GetString("Project_To", resourceCulture);

    public static string Project_to_Reference => ResourceManager.GetString("Project_to_Reference", resourceCulture);

    public static string ProjectAutobackupMessage => ResourceManager.GetString("ProjectAutobackupMessage", resourceCulture);

    public static string ProjectAutobackupTitle => ResourceManager.GetString("ProjectAutobackupTitle", resourceCulture);

    public static string Projected_Angles => ResourceManager.GetString("Projected_Angles", resourceCulture);

    public static string Projected_Zone => ResourceManager.GetString("Projected_Zone", resourceCulture);

    public static string Projection_Plane___0___Click_to_change_ => ResourceManager.GetString("Projection_Plane___0___Click_to_change_", resourceCulture);

    public static string Projection_Targets => ResourceManager.GetString("Projection_Targets", resourceCulture);

    public static string ProjectToActuals => ResourceManager.GetString("ProjectToActuals", resourceCulture);

    public static string ProjectToReference => ResourceManager.GetString("ProjectToReference", resourceCulture);

    public static string Prompt_for_Data_Field => ResourceManager.GetString("Prompt_for_Data_Field", resourceCulture);

    public static string Prompt_for_FileName => ResourceManager.GetString("Prompt_for_FileName", resourceCulture);

    public static string Prompt_To_Set => ResourceManager.GetString("Prompt_To_Set", resourceCulture);

    public static string PsiAbsolute => ResourceManager.GetString("PsiAbsolute", resourceCulture);

    public static string PsiAbsolute_Abbreviated => ResourceManager.GetString("PsiAbsolute_Abbreviated", resourceCulture);

    public static string Quadrant => ResourceManager.GetString("Quadrant", resourceCulture);

    public static string Qualities => ResourceManager.GetString("Qualities", resourceCulture);

    public static string Quality => ResourceManager.GetString("Quality", resourceCulture);

    public static string Radial_Bandwidth => ResourceManager.GetString("Radial_Bandwidth", resourceCulture);

    public static string RadialDirectionText => ResourceManager.GetString("RadialDirectionText", resourceCulture);

    public static string Radians => ResourceManager.GetString("Radians", resourceCulture);

    public static string Radians_Abbreviated => ResourceManager.GetString("Radians_Abbreviated", resourceCulture);

    public static string Radius => ResourceManager.GetString("Radius", resourceCulture);

    public static string Ratio_Measured_to_Nominal => ResourceManager.GetString("Ratio_Measured_to_Nominal", resourceCulture);

    public static string RawMetadata => ResourceManager.GetString("RawMetadata", resourceCulture);

    public static string Re_Initialize => ResourceManager.GetString("Re_Initialize", resourceCulture);

    public static string Ready => ResourceManager.GetString("Ready", resourceCulture);

    public static string Realign__Scale_Fixed => ResourceManager.GetString("Realign__Scale_Fixed", resourceCulture);

    public static string Realign__Scale_Free => ResourceManager.GetString("Realign__Scale_Free", resourceCulture);

    public static string Rebuild => ResourceManager.GetString("Rebuild", resourceCulture);

    public static string Recent_file_not_found_ => ResourceManager.GetString("Recent_file_not_found_", resourceCulture);

    public static string RecomputeEverything => ResourceManager.GetString("RecomputeEverything", resourceCulture);

    public static string Redefine_Pad_Locations => ResourceManager.GetString("Redefine_Pad_Locations", resourceCulture);

    public static string Redundancy_Detected => ResourceManager.GetString("Redundancy_Detected", resourceCulture);

    public static string Reference_Frame => ResourceManager.GetString("Reference_Frame", resourceCulture);

    public static string Reference_Temperature => ResourceManager.GetString("Reference_Temperature", resourceCulture);

    public static string References => ResourceManager.GetString("References", resourceCulture);

    public static string Reflectorless => ResourceManager.GetString("Reflectorless", resourceCulture);

    public static string Region_Radius => ResourceManager.GetString("Region_Radius", resourceCulture);

    public static string Reject_Outliers => ResourceManager.GetString("Reject_Outliers", resourceCulture);

    public static string ReleaseNotesString => ResourceManager.GetString("ReleaseNotesString", resourceCulture);

    public static string Remote_Session_license_block_ => ResourceManager.GetString("Remote_Session_license_block_", resourceCulture);

    public static string Remove_Feature => ResourceManager.GetString("Remove_Feature", resourceCulture);

    public static string Ren350_Blue => ResourceManager.GetString("Ren350_Blue", resourceCulture);

    public static string Ren450_Brown => ResourceManager.GetString("Ren450_Brown", resourceCulture);

    public static string Ren460_Brown => ResourceManager.GetString("Ren460_Brown", resourceCulture);

    public static string Ren470_LtGray => ResourceManager.GetString("Ren470_LtGray", resourceCulture);

    public static string Ren540_LtGray => ResourceManager.GetString("Ren540_LtGray", resourceCulture);

    public static string Ren550_Cream => ResourceManager.GetString("Ren550_Cream", resourceCulture);

    public static string Ren560_White => ResourceManager.GetString("Ren560_White", resourceCulture);

    public static string ReorderReportSections => ResourceManager.GetString("ReorderReportSections", resourceCulture);

    public static string Reporting_Frame => ResourceManager.GetString("Reporting_Frame", resourceCulture);

    public static string ReportItemOptionButtonTemplate => ResourceManager.GetString("ReportItemOptionButtonTemplate", resourceCulture);

    public static string ReportItemOptionCapsuleTemplate => ResourceManager.GetString("ReportItemOptionCapsuleTemplate", resourceCulture);

    public static string ReportOptions => ResourceManager.GetString("ReportOptions", resourceCulture);

    public static string Reset => ResourceManager.GetString("Reset", resourceCulture);

    public static string Reset_Aspect_Ratio => ResourceManager.GetString("Reset_Aspect_Ratio", resourceCulture);

    public static string ResetAdjustmentTransform => ResourceManager.GetString("ResetAdjustmentTransform", resourceCulture);

    public static string Resize_your_item__NOTE__An_embedded_graphics_item_is_resized__Anything_else_is_scaled_ => ResourceManager.GetString("Resize_your_item__NOTE__An_embedded_graphics_item_is_resized__Anything_else_is_scaled_", resourceCulture);

    public static string Restore_Original_Size => ResourceManager.GetString("Restore_Original_Size", resourceCulture);

    public static string RestoreOriginalData => ResourceManager.GetString("RestoreOriginalData", resourceCulture);

    public static string Result => ResourceManager.GetString("Result", resourceCulture);

    public static string Retry => ResourceManager.GetString("Retry", resourceCulture);

    public static string Reverse => ResourceManager.GetString("Reverse", resourceCulture);

    public static string Reverse_Errors => ResourceManager.GetString("Reverse_Errors", resourceCulture);

    public static string Reverse_Export_Direction => ResourceManager.GetString("Reverse_Export_Direction", resourceCulture);

    public static string Reverse_Offset => ResourceManager.GetString("Reverse_Offset", resourceCulture);

    public static string Reverse_Point_Offset => ResourceManager.GetString("Reverse_Point_Offset", resourceCulture);

    public static string Reverse_Projection_Offset => ResourceManager.GetString("Reverse_Projection_Offset", resourceCulture);

    public static string Reverse_View => ResourceManager.GetString("Reverse_View", resourceCulture);

    public static string Ring_Scan => ResourceManager.GetString("Ring_Scan", resourceCulture);

    public static string RMS => ResourceManager.GetString("RMS", resourceCulture);

    public static string RMS_Error => ResourceManager.GetString("RMS_Error", resourceCulture);

    public static string RMS_Error___0__ => ResourceManager.GetString("RMS_Error___0__", resourceCulture);

    public static string RMS_Error__Best_Fit_ => ResourceManager.GetString("RMS_Error__Best_Fit_", resourceCulture);

    public static string RMS_Error__Best_Fit_Scale_Free___0__ => ResourceManager.GetString("RMS_Error__Best_Fit_Scale_Free___0__", resourceCulture);

    public static string Robustness_Factor => ResourceManager.GetString("Robustness_Factor", resourceCulture);

    public static string Rotate__then_translate => ResourceManager.GetString("Rotate__then_translate", resourceCulture);

    public static string Rotation => ResourceManager.GetString("Rotation", resourceCulture);

    public static string RotationX => ResourceManager.GetString("RotationX", resourceCulture);

    public static string RotationY => ResourceManager.GetString("RotationY", resourceCulture);

    public static string RotationZ => ResourceManager.GetString("RotationZ", resourceCulture);

    public static string Rubber => ResourceManager.GetString("Rubber", resourceCulture);

    public static string Run__0_ => ResourceManager.GetString("Run__0_", resourceCulture);

    public static string Running => ResourceManager.GetString("Running", resourceCulture);

    public static string RunScriptActionLabel => ResourceManager.GetString("RunScriptActionLabel", resourceCulture);

    public static string RunViewerMode => ResourceManager.GetString("RunViewerMode", resourceCulture);

    public static string Rx_from_Y => ResourceManager.GetString("Rx_from_Y", resourceCulture);

    public static string Ry_from_Z => ResourceManager.GetString("Ry_from_Z", resourceCulture);

    public static string Rz_from_X => ResourceManager.GetString("Rz_from_X", resourceCulture);

    public static string Sample_1 => ResourceManager.GetString("Sample_1", resourceCulture);

    public static string Sample_Alignment_Differs_From_Control => ResourceManager.GetString("Sample_Alignment_Differs_From_Control", resourceCulture);

    public static string Sample_Alignment_Warning => ResourceManager.GetString("Sample_Alignment_Warning", resourceCulture);

    public static string Sample_Name => ResourceManager.GetString("Sample_Name", resourceCulture);

    public static string Sample_Warning_Description => ResourceManager.GetString("Sample_Warning_Description", resourceCulture);

    public static string SamplingDensity => ResourceManager.GetString("SamplingDensity", resourceCulture);

    public static string Save_Image => ResourceManager.GetString("Save_Image", resourceCulture);

    public static string Save_Preset => ResourceManager.GetString("Save_Preset", resourceCulture);

    public static string Save_Report => ResourceManager.GetString("Save_Report", resourceCulture);

    public static string SaveBehavior => ResourceManager.GetString("SaveBehavior", resourceCulture);

    public static string SaveFileBeforeDeactivatingWarning => ResourceManager.GetString("SaveFileBeforeDeactivatingWarning", resourceCulture);

    public static string SaveSuccessful => ResourceManager.GetString("SaveSuccessful", resourceCulture);

    public static string Scale => ResourceManager.GetString("Scale", resourceCulture);

    public static string Scale_Decimals => ResourceManager.GetString("Scale_Decimals", resourceCulture);

    public static string Scale_Factor => ResourceManager.GetString("Scale_Factor", resourceCulture);

    public static string Scale_Factor_Calculator => ResourceManager.GetString("Scale_Factor_Calculator", resourceCulture);

    public static string Scale_Method => ResourceManager.GetString("Scale_Method", resourceCulture);

    public static string Scan_Cloud_Entitlement_Issue_ => ResourceManager.GetString("Scan_Cloud_Entitlement_Issue_", resourceCulture);

    public static string Scan_Lines => ResourceManager.GetString("Scan_Lines", resourceCulture);

    public static string Scan_Type => ResourceManager.GetString("Scan_Type", resourceCulture);

    public static string Scan_Window => ResourceManager.GetString("Scan_Window", resourceCulture);

    public static string ScanlineFiltering => ResourceManager.GetString("ScanlineFiltering", resourceCulture);

    public static string Script_Recorder => ResourceManager.GetString("Script_Recorder", resourceCulture);

    public static string Script_terminated => ResourceManager.GetString("Script_terminated", resourceCulture);

    public static string ScriptFileLoadErrorMessage => ResourceManager.GetString("ScriptFileLoadErrorMessage", resourceCulture);

    public static string Search_Window => ResourceManager.GetString("Search_Window", resourceCulture);

    public static string Searching___ => ResourceManager.GetString("Searching___", resourceCulture);

    public static string Second => ResourceManager.GetString("Second", resourceCulture);

    public static string Second_Pad_Actual => ResourceManager.GetString("Second_Pad_Actual", resourceCulture);

    public static string Second_Pad_Nominal => ResourceManager.GetString("Second_Pad_Nominal", resourceCulture);

    public static string Secondary_Input => ResourceManager.GetString("Secondary_Input", resourceCulture);

    public static string Seconds => ResourceManager.GetString("Seconds", resourceCulture);

    public static string Section_Name => ResourceManager.GetString("Section_Name", resourceCulture);

    public static string Section_Thickness => ResourceManager.GetString("Section_Thickness", resourceCulture);

    public static string SectionList => ResourceManager.GetString("SectionList", resourceCulture);

    public static string Select_Data_Field => ResourceManager.GetString("Select_Data_Field", resourceCulture);

    public static string Select_Drawing => ResourceManager.GetString("Select_Drawing", resourceCulture);

    public static string Select_Frame => ResourceManager.GetString("Select_Frame", resourceCulture);

    public static string Selected_target___0___is_not_available_on_the_connected_instrument__Please_select_a_different_target_ => ResourceManager.GetString("Selected_target___0___is_not_available_on_the_connected_instrument__Please_select_a_different_target_", resourceCulture);

    public static string SelectedMethod => ResourceManager.GetString("SelectedMethod", resourceCulture);

    public static string SelectFramePrimaryAxisFeatures => ResourceManager.GetString("SelectFramePrimaryAxisFeatures", resourceCulture);

    public static string SelectFrameSecondaryAxisFeatures => ResourceManager.GetString("SelectFrameSecondaryAxisFeatures", resourceCulture);

    public static string SelectFrameTertiaryOriginFeatures => ResourceManager.GetString("SelectFrameTertiaryOriginFeatures", resourceCulture);

    public static string SelectObjectForFrame => ResourceManager.GetString("SelectObjectForFrame", resourceCulture);

    public static string SelectPatternDimensionOrigin => ResourceManager.GetString("SelectPatternDimensionOrigin", resourceCulture);

    public static string SelectTheAlignmentToActivateOrDeactivate => ResourceManager.GetString("SelectTheAlignmentToActivateOrDeactivate", resourceCulture);

    public static string SendUpdate => ResourceManager.GetString("SendUpdate", resourceCulture);

    public static string SeparatorApostrophe => ResourceManager.GetString("SeparatorApostrophe", resourceCulture);

    public static string SeparatorPeriod => ResourceManager.GetString("SeparatorPeriod", resourceCulture);

    public static string Serial_Number => ResourceManager.GetString("Serial_Number", resourceCulture);

    public static string Set__0__Data_Field => ResourceManager.GetString("Set__0__Data_Field", resourceCulture);

    public static string Set_Cloud_Point_Size => ResourceManager.GetString("Set_Cloud_Point_Size", resourceCulture);

    public static string Set_Criteria_Window_to_Show => ResourceManager.GetString("Set_Criteria_Window_to_Show", resourceCulture);

    public static string Set_Drawing => ResourceManager.GetString("Set_Drawing", resourceCulture);

    public static string Set_High_Tolerance => ResourceManager.GetString("Set_High_Tolerance", resourceCulture);

    public static string Set_Instrument_Acquisition_Profile => ResourceManager.GetString("Set_Instrument_Acquisition_Profile", resourceCulture);

    public static string Set_Instrument_for_Action => ResourceManager.GetString("Set_Instrument_for_Action", resourceCulture);

    public static string Set_Low_Tolerance => ResourceManager.GetString("Set_Low_Tolerance", resourceCulture);

    public static string Set_Measurement_Method => ResourceManager.GetString("Set_Measurement_Method", resourceCulture);

    public static string Set_Measurement_Mode => ResourceManager.GetString("Set_Measurement_Mode", resourceCulture);

    public static string Set_Number_of_Passes => ResourceManager.GetString("Set_Number_of_Passes", resourceCulture);

    public static string Set_Report_to_Save => ResourceManager.GetString("Set_Report_to_Save", resourceCulture);

    public static string Set_Report_to_Show => ResourceManager.GetString("Set_Report_to_Show", resourceCulture);

    public static string Set_Viewpoint => ResourceManager.GetString("Set_Viewpoint", resourceCulture);

    public static string Set_Visible => ResourceManager.GetString("Set_Visible", resourceCulture);

    public static string Set_Watch_Window_to_Show => ResourceManager.GetString("Set_Watch_Window_to_Show", resourceCulture);

    public static string Set_Watch_Window_Tolerance => ResourceManager.GetString("Set_Watch_Window_Tolerance", resourceCulture);

    public static string SetAlignmentForAction => ResourceManager.GetString("SetAlignmentForAction", resourceCulture);

    public static string SetAlignmentState => ResourceManager.GetString("SetAlignmentState", resourceCulture);

    public static string SetCadForCloudToCadText => ResourceManager.GetString("SetCadForCloudToCadText", resourceCulture);

    public static string SetDimensionLabelSize => ResourceManager.GetString("SetDimensionLabelSize", resourceCulture);

    public static string SetFrameSize => ResourceManager.GetString("SetFrameSize", resourceCulture);

    public static string SetFromData => ResourceManager.GetString("SetFromData", resourceCulture);

    public static string SetLocked => ResourceManager.GetString("SetLocked", resourceCulture);

    public static string SetPlaneScale => ResourceManager.GetString("SetPlaneScale", resourceCulture);

    public static string Settings => ResourceManager.GetString("Settings", resourceCulture);

    public static string Settings_Profile_Not_Found => ResourceManager.GetString("Settings_Profile_Not_Found", resourceCulture);

    public static string SettingsProfileNotFoundHeader => ResourceManager.GetString("SettingsProfileNotFoundHeader", resourceCulture);

    public static string Shiny_Bright => ResourceManager.GetString("Shiny_Bright", resourceCulture);

    public static string Shiny_Dark => ResourceManager.GetString("Shiny_Dark", resourceCulture);

    public static string Show_Characteristics_ID => ResourceManager.GetString("Show_Characteristics_ID", resourceCulture);

    public static string Show_Cross_Section_View => ResourceManager.GetString("Show_Cross_Section_View", resourceCulture);

    public static string Show_Dimensions => ResourceManager.GetString("Show_Dimensions", resourceCulture);

    public static string Show_Drawing => ResourceManager.GetString("Show_Drawing", resourceCulture);

    public static string Show_Hide_Criteria_Window => ResourceManager.GetString("Show_Hide_Criteria_Window", resourceCulture);

    public static string Show_Hide_Watch_Window => ResourceManager.GetString("Show_Hide_Watch_Window", resourceCulture);

    public static string Show_Label => ResourceManager.GetString("Show_Label", resourceCulture);

    public static string Show_Message => ResourceManager.GetString("Show_Message", resourceCulture);

    public static string Show_Spreadsheet => ResourceManager.GetString("Show_Spreadsheet", resourceCulture);

    public static string ShowAmountOut => ResourceManager.GetString("ShowAmountOut", resourceCulture);

    public static string ShowDeviation => ResourceManager.GetString("ShowDeviation", resourceCulture);

    public static string ShowName => ResourceManager.GetString("ShowName", resourceCulture);

    public static string ShowNominal => ResourceManager.GetString("ShowNominal", resourceCulture);

    public static string ShowOverviewCamera => ResourceManager.GetString("ShowOverviewCamera", resourceCulture);

    public static string ShowSamplingRegion => ResourceManager.GetString("ShowSamplingRegion", resourceCulture);

    public static string ShowTolerance => ResourceManager.GetString("ShowTolerance", resourceCulture);

    public static string Simulate => ResourceManager.GetString("Simulate", resourceCulture);

    public static string Simulated => ResourceManager.GetString("Simulated", resourceCulture);

    public static string Simulation_Type => ResourceManager.GetString("Simulation_Type", resourceCulture);

    public static string Single_Point => ResourceManager.GetString("Single_Point", resourceCulture);

    public static string Single_Quote => ResourceManager.GetString("Single_Quote", resourceCulture);

    public static string Single_Worksheet => ResourceManager.GetString("Single_Worksheet", resourceCulture);

    public static string Skipped__0__lines_that_did_not_match_the_specified_format_ => ResourceManager.GetString("Skipped__0__lines_that_did_not_match_the_specified_format_", resourceCulture);

    public static string Slice_Thickness => ResourceManager.GetString("Slice_Thickness", resourceCulture);

    public static string Slot_Type => ResourceManager.GetString("Slot_Type", resourceCulture);

    public static string SlotExtraction => ResourceManager.GetString("SlotExtraction", resourceCulture);

    public static string SmallestHoleDiameter => ResourceManager.GetString("SmallestHoleDiameter", resourceCulture);

    public static string SmoothingDistanceFactor => ResourceManager.GetString("SmoothingDistanceFactor", resourceCulture);

    public static string Something_very_terrible_happened__We_are_sorry_ => ResourceManager.GetString("Something_very_terrible_happened__We_are_sorry_", resourceCulture);

    public static string SortedByTrigger => ResourceManager.GetString("SortedByTrigger", resourceCulture);

    public static string Space => ResourceManager.GetString("Space", resourceCulture);

    public static string Space_separator => ResourceManager.GetString("Space_separator", resourceCulture);

    public static string Spacing => ResourceManager.GetString("Spacing", resourceCulture);

    public static string Spatial_Scan => ResourceManager.GetString("Spatial_Scan", resourceCulture);

    public static string Sphere => ResourceManager.GetString("Sphere", resourceCulture);

    public static string Spherical => ResourceManager.GetString("Spherical", resourceCulture);

    public static string Spike => ResourceManager.GetString("Spike", resourceCulture);

    public static string Stable_Point => ResourceManager.GetString("Stable_Point", resourceCulture);

    public static string Stainless_Steel => ResourceManager.GetString("Stainless_Steel", resourceCulture);

    public static string Start => ResourceManager.GetString("Start", resourceCulture);

    public static string Start_Arrow => ResourceManager.GetString("Start_Arrow", resourceCulture);

    public static string Start_New_Page => ResourceManager.GetString("Start_New_Page", resourceCulture);

    public static string StartingOffset => ResourceManager.GetString("StartingOffset", resourceCulture);

    public static string Statistic => ResourceManager.GetString("Statistic", resourceCulture);

    public static string Statistics => ResourceManager.GetString("Statistics", resourceCulture);

    public static string SteelAlloy => ResourceManager.GetString("SteelAlloy", resourceCulture);

    public static string Stops_Style => ResourceManager.GetString("Stops_Style", resourceCulture);

    public static string Stroke => ResourceManager.GetString("Stroke", resourceCulture);

    public static string Stroke_Thickness => ResourceManager.GetString("Stroke_Thickness", resourceCulture);

    public static string Subtractive => ResourceManager.GetString("Subtractive", resourceCulture);

    public static string Summary => ResourceManager.GetString("Summary", resourceCulture);

    public static string Surface => ResourceManager.GetString("Surface", resourceCulture);

    public static string Surface_Offset => ResourceManager.GetString("Surface_Offset", resourceCulture);

    public static string Surface_Points => ResourceManager.GetString("Surface_Points", resourceCulture);

    public static string SurfaceComparison => ResourceManager.GetString("SurfaceComparison", resourceCulture);

    public static string SurfaceFilterDistance => ResourceManager.GetString("SurfaceFilterDistance", resourceCulture);

    public static string Tab => ResourceManager.GetString("Tab", resourceCulture);

    public static string TapeReflector => ResourceManager.GetString("TapeReflector", resourceCulture);

    public static string Target => ResourceManager.GetString("Target", resourceCulture);

    public static string Target_Not_Available => ResourceManager.GetString("Target_Not_Available", resourceCulture);

    public static string Target_Search => ResourceManager.GetString("Target_Search", resourceCulture);

    public static string TargetSearch => ResourceManager.GetString("TargetSearch", resourceCulture);

    public static string Temp_Decimals => ResourceManager.GetString("Temp_Decimals", resourceCulture);

    public static string Temperature => ResourceManager.GetString("Temperature", resourceCulture);

    public static string Temporal_Scan => ResourceManager.GetString("Temporal_Scan", resourceCulture);

    public static string TextBasedPythonFile => ResourceManager.GetString("TextBasedPythonFile", resourceCulture);

    public static string TextBox => ResourceManager.GetString("TextBox", resourceCulture);

    public static string The_File__0__could_not_be_found_ => ResourceManager.GetString("The_File__0__could_not_be_found_", resourceCulture);

    public static string Thick => ResourceManager.GetString("Thick", resourceCulture);

    public static string This_frame_is_currently_active_ => ResourceManager.GetString("This_frame_is_currently_active_", resourceCulture);

    public static string This_import_format_already_exists_ => ResourceManager.GetString("This_import_format_already_exists_", resourceCulture);

    public static string This_invalid_frame_is_currently_active_ => ResourceManager.GetString("This_invalid_frame_is_currently_active_", resourceCulture);

    public static string ThisMeasurementIsSimulated => ResourceManager.GetString("ThisMeasurementIsSimulated", resourceCulture);

    public static string Thousands => ResourceManager.GetString("Thousands", resourceCulture);

    public static string Three_Plane_Intersection => ResourceManager.GetString("Three_Plane_Intersection", resourceCulture);

    public static string Threshold => ResourceManager.GetString("Threshold", resourceCulture);

    public static string Timber => ResourceManager.GetString("Timber", resourceCulture);

    public static string Timeout_in => ResourceManager.GetString("Timeout_in", resourceCulture);

    public static string Titanium_Alloy => ResourceManager.GetString("Titanium_Alloy", resourceCulture);

    public static string Tmac_Basic => ResourceManager.GetString("Tmac_Basic", resourceCulture);

    public static string Tmac_Frame => ResourceManager.GetString("Tmac_Frame", resourceCulture);

    public static string Tmac_Inspect => ResourceManager.GetString("Tmac_Inspect", resourceCulture);

    public static string Tmac_Multiface => ResourceManager.GetString("Tmac_Multiface", resourceCulture);

    public static string To_Instrument => ResourceManager.GetString("To_Instrument", resourceCulture);

    public static string ToggleDefaultDimensionLabelSize => ResourceManager.GetString("ToggleDefaultDimensionLabelSize", resourceCulture);

    public static string ToggleDefaultFrameSize => ResourceManager.GetString("ToggleDefaultFrameSize", resourceCulture);

    public static string ToggleDefaultPlaneScale => ResourceManager.GetString("ToggleDefaultPlaneScale", resourceCulture);

    public static string ToggleUseDefaultRadius => ResourceManager.GetString("ToggleUseDefaultRadius", resourceCulture);

    public static string ToggleWatchWindowComponent => ResourceManager.GetString("ToggleWatchWindowComponent", resourceCulture);

    public static string ToggleWatchWindowErrorBars => ResourceManager.GetString("ToggleWatchWindowErrorBars", resourceCulture);

    public static string Tolerance_Lower_Tier => ResourceManager.GetString("Tolerance_Lower_Tier", resourceCulture);

    public static string Toleranced_Continuous => ResourceManager.GetString("Toleranced_Continuous", resourceCulture);

    public static string Toleranced_Go_NoGo => ResourceManager.GetString("Toleranced_Go_NoGo", resourceCulture);

    public static string Toleranced_Go_NoGo_WithWarning => ResourceManager.GetString("Toleranced_Go_NoGo_WithWarning", resourceCulture);

    public static string Toleranced_With_Warning => ResourceManager.GetString("Toleranced_With_Warning", resourceCulture);

    public static string Tooling_Manager => ResourceManager.GetString("Tooling_Manager", resourceCulture);

    public static string ToolingBall => ResourceManager.GetString("ToolingBall", resourceCulture);

    public static string Torus => ResourceManager.GetString("Torus", resourceCulture);

    public static string TProbe_6D => ResourceManager.GetString("TProbe_6D", resourceCulture);

    public static string Transform => ResourceManager.GetString("Transform", resourceCulture);

    public static string Translate__then_rotate => ResourceManager.GetString("Translate__then_rotate", resourceCulture);

    public static string Translation_Rotation => ResourceManager.GetString("Translation_Rotation", resourceCulture);

    public static string TrimmedEdge => ResourceManager.GetString("TrimmedEdge", resourceCulture);

    public static string TScan => ResourceManager.GetString("TScan", resourceCulture);

    public static string TSP => ResourceManager.GetString("TSP", resourceCulture);

    public static string Unable_to_connect_to_the_internet_ => ResourceManager.GetString("Unable_to_connect_to_the_internet_", resourceCulture);

    public static string Unable_to_Export_QDAS => ResourceManager.GetString("Unable_to_Export_QDAS", resourceCulture);

    public static string Unable_to_verify_offline_license => ResourceManager.GetString("Unable_to_verify_offline_license", resourceCulture);

    public static string UnableToFitToCurrentPoints => ResourceManager.GetString("UnableToFitToCurrentPoints", resourceCulture);

    public static string Uncolored => ResourceManager.GetString("Uncolored", resourceCulture);

    public static string Undefined => ResourceManager.GetString("Undefined", resourceCulture);

    public static string Underconstrained => ResourceManager.GetString("Underconstrained", resourceCulture);

    public static string Union => ResourceManager.GetString("Union", resourceCulture);

    public static string Unitless_CAD => ResourceManager.GetString("Unitless_CAD", resourceCulture);

    public static string Unitless_Decimals => ResourceManager.GetString("Unitless_Decimals", resourceCulture);

    public static string Units => ResourceManager.GetString("Units", resourceCulture);

    public static string Units_and_Display_Decimal_Places => ResourceManager.GetString("Units_and_Display_Decimal_Places", resourceCulture);

    public static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);

    public static string Unknown_Type => ResourceManager.GetString("Unknown_Type", resourceCulture);

    public static string Unsaved_Changes => ResourceManager.GetString("Unsaved_Changes", resourceCulture);

    public static string Unsupported_Version => ResourceManager.GetString("Unsupported_Version", resourceCulture);

    public static string UpdateRateTooHigh => ResourceManager.GetString("UpdateRateTooHigh", resourceCulture);

    public static string UpdateRateTooHighMessage => ResourceManager.GetString("UpdateRateTooHighMessage", resourceCulture);

    public static string Use_Default => ResourceManager.GetString("Use_Default", resourceCulture);

    public static string Use_Primary_Datums => ResourceManager.GetString("Use_Primary_Datums", resourceCulture);

    public static string Use_Secondary_Datums => ResourceManager.GetString("Use_Secondary_Datums", resourceCulture);

    public static string Use_Tertiary_Datums => ResourceManager.GetString("Use_Tertiary_Datums", resourceCulture);

    public static string Used_In_Fit => ResourceManager.GetString("Used_In_Fit", resourceCulture);

    public static string UseExhaustiveSearch => ResourceManager.GetString("UseExhaustiveSearch", resourceCulture);

    public static string UseLockRadius => ResourceManager.GetString("UseLockRadius", resourceCulture);

    public static string UseNominalForCirclePlane => ResourceManager.GetString("UseNominalForCirclePlane", resourceCulture);

    public static string UsePlanar => ResourceManager.GetString("UsePlanar", resourceCulture);

    public static string User_Name => ResourceManager.GetString("User_Name", resourceCulture);

    public static string UseRadial => ResourceManager.GetString("UseRadial", resourceCulture);

    public static string UserName_not_defined_by_user_ => ResourceManager.GetString("UserName_not_defined_by_user_", resourceCulture);

    public static string Using_Overall_Weight => ResourceManager.GetString("Using_Overall_Weight", resourceCulture);

    public static string Using_Plus_Minus => ResourceManager.GetString("Using_Plus_Minus", resourceCulture);

    public static string Using_Plus_Minus_Without_Nominal => ResourceManager.GetString("Using_Plus_Minus_Without_Nominal", resourceCulture);

    public static string Using_Tol_Limit => ResourceManager.GetString("Using_Tol_Limit", resourceCulture);

    public static string Value => ResourceManager.GetString("Value", resourceCulture);

    public static string Value_cannot_be_less_than__0_ => ResourceManager.GetString("Value_cannot_be_less_than__0_", resourceCulture);

    public static string Value_cannot_be_less_than_or_equal_to__0_ => ResourceManager.GetString("Value_cannot_be_less_than_or_equal_to__0_", resourceCulture);

    public static string Variation => ResourceManager.GetString("Variation", resourceCulture);

    public static string Vector_Settings => ResourceManager.GetString("Vector_Settings", resourceCulture);

    public static string Vectors => ResourceManager.GetString("Vectors", resourceCulture);

    public static string Velnonor6Probe => ResourceManager.GetString("Velnonor6Probe", resourceCulture);

    public static string VelnonorArmScanner => ResourceManager.GetString("VelnonorArmScanner", resourceCulture);

    public static string VelnonorWindowedSmr => ResourceManager.GetString("VelnonorWindowedSmr", resourceCulture);

    public static string Vertices => ResourceManager.GetString("Vertices", resourceCulture);

    public static string Video_Drive => ResourceManager.GetString("Video_Drive", resourceCulture);

    public static string View____0_ => ResourceManager.GetString("View____0_", resourceCulture);

    public static string ViewpointNotFound => ResourceManager.GetString("ViewpointNotFound", resourceCulture);

    public static string Viewpoints => ResourceManager.GetString("Viewpoints", resourceCulture);

    public static string Voxel_Cloud => ResourceManager.GetString("Voxel_Cloud", resourceCulture);

    public static string Voxel_Size => ResourceManager.GetString("Voxel_Size", resourceCulture);

    public static string vProbe_6D => ResourceManager.GetString("vProbe_6D", resourceCulture);

    public static string Wait_for_instrument_measurement_to_finish_ => ResourceManager.GetString("Wait_for_instrument_measurement_to_finish_", resourceCulture);

    public static string Waiting_for_Controller => ResourceManager.GetString("Waiting_for_Controller", resourceCulture);

    public static string Waiting_for_Instrument__ => ResourceManager.GetString("Waiting_for_Instrument__", resourceCulture);

    public static string Waiting_for_Move => ResourceManager.GetString("Waiting_for_Move", resourceCulture);

    public static string Waiting_For_Move___ => ResourceManager.GetString("Waiting_For_Move___", resourceCulture);

    public static string Waiting_for_Stable => ResourceManager.GetString("Waiting_for_Stable", resourceCulture);

    public static string Waiting_For_Stable___ => ResourceManager.GetString("Waiting_For_Stable___", resourceCulture);

    public static string Waiting_for_Target => ResourceManager.GetString("Waiting_for_Target", resourceCulture);

    public static string Waiting_For_Target___ => ResourceManager.GetString("Waiting_For_Target___", resourceCulture);

    public static string Waiting_for_the_Laser_to_Stabilize => ResourceManager.GetString("Waiting_for_the_Laser_to_Stabilize", resourceCulture);

    public static string Warning__ => ResourceManager.GetString("Warning__", resourceCulture);

    public static string Warning_Message => ResourceManager.GetString("Warning_Message", resourceCulture);

    public static string Weight => ResourceManager.GetString("Weight", resourceCulture);

    public static string When_out_of_RMS_sampling_tolerance => ResourceManager.GetString("When_out_of_RMS_sampling_tolerance", resourceCulture);

    public static string Would_you_like_to_save_this_file_before_closing_ => ResourceManager.GetString("Would_you_like_to_save_this_file_before_closing_", resourceCulture);

    public static string X_Axis => ResourceManager.GetString("X_Axis", resourceCulture);

    public static string X_Axis_Proj__Angles => ResourceManager.GetString("X_Axis_Proj__Angles", resourceCulture);

    public static string x_sec => ResourceManager.GetString("x_sec", resourceCulture);

    public static string Y_Axis => ResourceManager.GetString("Y_Axis", resourceCulture);

    public static string Yards_Abbreviated => ResourceManager.GetString("Yards_Abbreviated", resourceCulture);

    public static string YellowBrass => ResourceManager.GetString("YellowBrass", resourceCulture);

    public static string Yes => ResourceManager.GetString("Yes", resourceCulture);

    public static string You_have_unsaved_changes_ => ResourceManager.GetString("You_have_unsaved_changes_", resourceCulture);

    public static string Your_imported_file_history_is_empty__or_the_file_has_been_deleted_ => ResourceManager.GetString("Your_imported_file_history_is_empty__or_the_file_has_been_deleted_", resourceCulture);

    public static string Your_Inspire_license_is_now_deactivated_ => ResourceManager.GetString("Your_Inspire_license_is_now_deactivated_", resourceCulture);

    public static string Your_opened_file_history_is_empty__or_the_file_has_been_deleted_ => ResourceManager.GetString("Your_opened_file_history_is_empty__or_the_file_has_been_deleted_", resourceCulture);

    public static string Your_software_license_expired_on__0____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_ => ResourceManager.GetString("Your_software_license_expired_on__0____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_", resourceCulture);

    public static string Your_software_license_has_expired_ => ResourceManager.GetString("Your_software_license_has_expired_", resourceCulture);

    public static string Your_software_license_will_expire_in__0__day_1____2____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_ => ResourceManager.GetString("Your_software_license_will_expire_in__0__day_1____2____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_", resourceCulture);

    public static string Your_software_license_will_expire_in_less_than_a_day___Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_ => ResourceManager.GetString("Your_software_license_will_expire_in_less_than_a_day___Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_", resourceCulture);

    public static string Your_software_license_will_expire_soon_ => ResourceManager.GetString("Your_software_license_will_expire_soon_", resourceCulture);

    public static string Z_Axis => ResourceManager.GetString("Z_Axis", resourceCulture);

    public static string Z_Axis_Proj__Angles => ResourceManager.GetString("Z_Axis_Proj__Angles", resourceCulture);

    public static string Zerodur_EC2 => ResourceManager.GetString("Zerodur_EC2", resourceCulture);
}
