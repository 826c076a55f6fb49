/*
 * Exposes localized prompt texts as static string properties, each one backed by a single named
 * entry in an embedded resource table. Every getter reads through the lazily created
 * ResourceManager and passes the shared Culture value. The first property read builds the manager,
 * and every later read reuses it. Culture is static state shared by the whole process: assigning
 * it changes the language of every property read afterward, while leaving it null lets the manager
 * use the calling thread's UI culture. The class holds no instance state; callers read a property
 * and get the text, or null when no entry matches the key.
 */
namespace UI.Localization {
    /// <summary>
    /// Records the name and version of the resource builder tool that produced this class; the
    /// attribute is metadata only and changes nothing at run time.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PromptingStrings {
        
        /// <summary>
        /// Cached manager, null until the first read of ResourceManager. Nothing here resets it
        /// afterward, so every getter below shares this one instance and whatever resource sets it
        /// has already loaded.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture handed to each lookup. It starts null, which makes GetString use the
        /// CurrentUICulture of the calling thread at the moment of each read. Because the field is
        /// static, one assignment affects all threads and all callers.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Suppresses the analysis warning about a constructor with no callers. Internal access
        /// keeps code outside this assembly from creating instances, and since every member is
        /// static, an instance would carry no data anyway.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PromptingStrings() {
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this property from default completion lists without
        /// restricting access. It stays public for code that wants to call GetString with its own
        /// key or culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager on first use only, so resource metadata is not touched until
                // some text is actually requested.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the root name of the embedded resources in the
                    // assembly that holds PromptingStrings, and satellite assemblies for other
                    // cultures are searched under this same name. If no neutral resources match,
                    // GetString throws MissingManifestResourceException instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UI.Localization.PromptingStrings", typeof(PromptingStrings).Assembly);
                    // Assigned through a local so the field only ever receives a fully constructed
                    // manager.
                    resourceMan = temp;
                }
                // Every typed getter reaches the table only through this property, so they all
                // share one manager and its per-culture cache of loaded resource sets.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Hidden from completion lists in the same way as ResourceManager, yet still public and
        /// settable by any caller.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null until some code assigns a culture, and again after null is
                // assigned.
                return resourceCulture;
            }
            set {
                // Takes effect on the next property read; strings that were already read keep
                // their language. Assigning null restores the per-thread CurrentUICulture
                // behaviour. Example: with Culture set to fr-FR, a read of Add_Inputs looks first
                // for a fr-FR entry, then fr, then the neutral resources, and returns the first
                // match.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter runs a fresh lookup on every read and returns the stored string unchanged,
        /// with no formatting or trimming. A key that is missing from every culture in the fallback
        /// chain yields null, so callers cannot count on a non-null result.
        /// </summary>
        public static string __Enter_to_Create__ {
            get {
                // The lookup is case-sensitive. The key matches the property name character for
                // character, including the leading and trailing double underscores.
                return ResourceManager.GetString("__Enter_to_Create__", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the literal passed to GetString decides which entry is read. Renaming the property
        /// leaves the key as it was, so the name and the literal have to be edited together to stay
        /// aligned.
        /// </summary>
        public static string Add_Inputs {
            get {
                return ResourceManager.GetString("Add_Inputs", resourceCulture);
            }
        }
        
        /// <summary>
        /// Add_Inputs and Add_Report_Items are alike only in their names. Each resolves its own
        /// entry, so a missing entry for one does not affect the other.
        /// </summary>
        public static string Add_Report_Items {
            get {
                return ResourceManager.GetString("Add_Report_Items", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys built from several name segments still need an exact match; dropping or
        /// doubling a single underscore points the getter at another key.
        /// </summary>
        public static string AddPlaneToInputBucketStep_AddPlaneToInputBucketStep_Add_Clipping_Plane {
            get {
                return ResourceManager.GetString("AddPlaneToInputBucketStep_AddPlaneToInputBucketStep_Add_Clipping_Plane", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the raw text. If the entry contains composite format placeholders,
        /// filling them in is left to the caller, and a mismatched argument count fails only later,
        /// at that formatting call.
        /// </summary>
        public static string AddWatchWindowPromptFormatString {
            get {
                return ResourceManager.GetString("AddWatchWindowPromptFormatString", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from AddWatchWindowPromptFormatString. The two texts are stored and
        /// translated independently, and neither falls back to the other when it is missing.
        /// </summary>
        public static string AddWatchWindowPromptNothingSelectedFormatString {
            get {
                return ResourceManager.GetString("AddWatchWindowPromptNothingSelectedFormatString", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mixed underscore and capitalised styles coexist among the keys. The lookup has no naming
        /// convention of its own, so each literal must simply match its entry as stored.
        /// </summary>
        public static string Alignment_Instrument_Prompt {
            get {
                return ResourceManager.GetString("Alignment_Instrument_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// BestFitActualsPrompt and BestFitReferencesPrompt are distinct entries. Swapping their
        /// two literals would still compile and run, but each property would then return the
        /// other's text.
        /// </summary>
        public static string BestFitActualsPrompt {
            get {
                return ResourceManager.GetString("BestFitActualsPrompt", resourceCulture);
            }
        }
        
        public static string BestFitReferencesPrompt {
            get {
                return ResourceManager.GetString("BestFitReferencesPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// CaliperSearchLength and Search_Length are unrelated keys to the manager. Changing the
        /// text of one leaves the other untouched.
        /// </summary>
        public static string CaliperSearchLength {
            get {
                return ResourceManager.GetString("CaliperSearchLength", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parts of the key such as ESC are only characters of the name; the lookup gives them no
        /// meaning and does nothing with any key press.
        /// </summary>
        public static string Choose_an_existing_feature_to_set_as_the_nominal__ESC_to_cancel__ {
            get {
                return ResourceManager.GetString("Choose_an_existing_feature_to_set_as_the_nominal__ESC_to_cancel__", resourceCulture);
            }
        }
        
        /// <summary>
        /// Choose_an_instrument_ and Choose_an_instrument__Enter_for_None_ differ only in their
        /// suffix, but the manager does no prefix matching, so each needs its own entry.
        /// </summary>
        public static string Choose_an_instrument_ {
            get {
                return ResourceManager.GetString("Choose_an_instrument_", resourceCulture);
            }
        }
        
        public static string Choose_an_instrument__Enter_for_None_ {
            get {
                return ResourceManager.GetString("Choose_an_instrument__Enter_for_None_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one performs one dictionary-style lookup per read. A caller
        /// that shows the text repeatedly can store the result, unless it must follow later changes
        /// to Culture.
        /// </summary>
        public static string ChoosePointGroupsForNetworkPrompt {
            get {
                return ResourceManager.GetString("ChoosePointGroupsForNetworkPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookup cost does not depend on key length; the full key is compared exactly, so a long
        /// descriptive key is as valid as a short one.
        /// </summary>
        public static string Click_on_CAD_to_define_measurement_hardpoints {
            get {
                return ResourceManager.GetString("Click_on_CAD_to_define_measurement_hardpoints", resourceCulture);
            }
        }
        
        public static string Click_to_lay_several_points_on_a_CAD_feature_to_extract {
            get {
                return ResourceManager.GetString("Click_to_lay_several_points_on_a_CAD_feature_to_extract", resourceCulture);
            }
        }
        
        /// <summary>
        /// ClickToExtractCrossSection and Click_to_lay_several_points_on_a_CAD_feature_to_extract
        /// share no text. Each returns only the entry under its own exact key.
        /// </summary>
        public static string ClickToExtractCrossSection {
            get {
                return ResourceManager.GetString("ClickToExtractCrossSection", resourceCulture);
            }
        }
        
        public static string ClickToLocateEdgePointPrompt {
            get {
                return ResourceManager.GetString("ClickToLocateEdgePointPrompt", resourceCulture);
            }
        }
        
        public static string ContinueSelectingSeedFitPointsPrompt {
            get {
                return ResourceManager.GetString("ContinueSelectingSeedFitPointsPrompt", resourceCulture);
            }
        }
        
        public static string CopyCadFacesPrompt {
            get {
                return ResourceManager.GetString("CopyCadFacesPrompt", resourceCulture);
            }
        }
        
        public static string CreateCrossSectionCalloutPrompt {
            get {
                return ResourceManager.GetString("CreateCrossSectionCalloutPrompt", resourceCulture);
            }
        }
        
        public static string CreateRegionalCalloutPrompt {
            get {
                return ResourceManager.GetString("CreateRegionalCalloutPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Delete_Cloud_Points_Prompt_Text has no counterpart elsewhere in this class. If its entry
        /// is absent, the getter returns null.
        /// </summary>
        public static string Delete_Cloud_Points_Prompt_Text {
            get {
                return ResourceManager.GetString("Delete_Cloud_Points_Prompt_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Extract getters form a family by name only. There is no shared base text or index
        /// among them, so adding another shape means adding one more entry and one more getter.
        /// </summary>
        public static string ExtractCircleFromCloudPrompt {
            get {
                return ResourceManager.GetString("ExtractCircleFromCloudPrompt", resourceCulture);
            }
        }
        
        public static string ExtractCircleFromCylinderInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractCircleFromCylinderInitialPrompt", resourceCulture);
            }
        }
        
        public static string ExtractCircleFromPlaneInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractCircleFromPlaneInitialPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// ExtractCirclesFromPlaneInitialPrompt differs from ExtractCircleFromPlaneInitialPrompt by
        /// a single letter. Because the match is exact, the plural key and the singular key never
        /// stand in for each other.
        /// </summary>
        public static string ExtractCirclesFromPlaneInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractCirclesFromPlaneInitialPrompt", resourceCulture);
            }
        }
        
        public static string ExtractCylinderInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractCylinderInitialPrompt", resourceCulture);
            }
        }
        
        public static string ExtractFeaturesFromCrossSectionCutPrompt {
            get {
                return ResourceManager.GetString("ExtractFeaturesFromCrossSectionCutPrompt", resourceCulture);
            }
        }
        
        public static string ExtractLineFromCloudPrompt {
            get {
                return ResourceManager.GetString("ExtractLineFromCloudPrompt", resourceCulture);
            }
        }
        
        public static string ExtractPlaneInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractPlaneInitialPrompt", resourceCulture);
            }
        }
        
        public static string ExtractPointFromCloudPrompt {
            get {
                return ResourceManager.GetString("ExtractPointFromCloudPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The round-slot and square-slot getters come in cloud and plane variants, giving four
        /// separate keys. Editing the text of one variant leaves the other three as they were.
        /// </summary>
        public static string ExtractRoundSlotFromCloudPrompt {
            get {
                return ResourceManager.GetString("ExtractRoundSlotFromCloudPrompt", resourceCulture);
            }
        }
        
        public static string ExtractRoundSlotFromPlanePrompt {
            get {
                return ResourceManager.GetString("ExtractRoundSlotFromPlanePrompt", resourceCulture);
            }
        }
        
        public static string ExtractSphereInitialPrompt {
            get {
                return ResourceManager.GetString("ExtractSphereInitialPrompt", resourceCulture);
            }
        }
        
        public static string ExtractSquareSlotFromCloudPrompt {
            get {
                return ResourceManager.GetString("ExtractSquareSlotFromCloudPrompt", resourceCulture);
            }
        }
        
        public static string ExtractSquareSlotFromPlanePrompt {
            get {
                return ResourceManager.GetString("ExtractSquareSlotFromPlanePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// First_Pad_Location and Pick_first_pad_actual_location are separate entries even though
        /// their names overlap, and each is resolved and localized on its own.
        /// </summary>
        public static string First_Pad_Location {
            get {
                return ResourceManager.GetString("First_Pad_Location", resourceCulture);
            }
        }
        
        public static string Intersector_Prompt_Text {
            get {
                return ResourceManager.GetString("Intersector_Prompt_Text", resourceCulture);
            }
        }
        
        public static string MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane_from_CAD {
            get {
                return ResourceManager.GetString("MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane_from_CAD", resourceCulture);
            }
        }
        
        /// <summary>
        /// A key that ends in underscores keeps them in the literal. Trimming the key would make
        /// this getter return null unless an entry under the shortened name also exists.
        /// </summary>
        public static string Measure_the_cloud_s_clipping_plane__optional__ {
            get {
                return ResourceManager.GetString("Measure_the_cloud_s_clipping_plane__optional__", resourceCulture);
            }
        }
        
        public static string MirrorCadPromptStepText {
            get {
                return ResourceManager.GetString("MirrorCadPromptStepText", resourceCulture);
            }
        }
        
        public static string OffsetPointsPrompt {
            get {
                return ResourceManager.GetString("OffsetPointsPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is Pick followed by three underscores. Collapsing them to fewer would look up a
        /// different key, which returns null unless that key exists too.
        /// </summary>
        public static string Pick___ {
            get {
                return ResourceManager.GetString("Pick___", resourceCulture);
            }
        }
        
        public static string Pick_a_Projection_Plane__Enter_for_None__ {
            get {
                return ResourceManager.GetString("Pick_a_Projection_Plane__Enter_for_None__", resourceCulture);
            }
        }
        
        public static string Pick_a_reference_point_on_the_surface {
            get {
                return ResourceManager.GetString("Pick_a_reference_point_on_the_surface", resourceCulture);
            }
        }
        
        public static string Pick_Comparison_Actuals {
            get {
                return ResourceManager.GetString("Pick_Comparison_Actuals", resourceCulture);
            }
        }
        
        public static string Pick_Comparison_References {
            get {
                return ResourceManager.GetString("Pick_Comparison_References", resourceCulture);
            }
        }
        
        public static string Pick_Direction_Feature {
            get {
                return ResourceManager.GetString("Pick_Direction_Feature", resourceCulture);
            }
        }
        
        /// <summary>
        /// The eight pad getters, covering first and second pad, actual and nominal, and with or
        /// without location, each read their own key. A typo in any one literal affects only that
        /// property.
        /// </summary>
        public static string Pick_first_pad_actual {
            get {
                return ResourceManager.GetString("Pick_first_pad_actual", resourceCulture);
            }
        }
        
        public static string Pick_first_pad_actual_location {
            get {
                return ResourceManager.GetString("Pick_first_pad_actual_location", resourceCulture);
            }
        }
        
        public static string Pick_first_pad_nominal {
            get {
                return ResourceManager.GetString("Pick_first_pad_nominal", resourceCulture);
            }
        }
        
        public static string Pick_first_pad_nominal_location {
            get {
                return ResourceManager.GetString("Pick_first_pad_nominal_location", resourceCulture);
            }
        }
        
        public static string Pick_second_pad_actual {
            get {
                return ResourceManager.GetString("Pick_second_pad_actual", resourceCulture);
            }
        }
        
        public static string Pick_second_pad_actual_location {
            get {
                return ResourceManager.GetString("Pick_second_pad_actual_location", resourceCulture);
            }
        }
        
        public static string Pick_second_pad_nominal {
            get {
                return ResourceManager.GetString("Pick_second_pad_nominal", resourceCulture);
            }
        }
        
        public static string Pick_second_pad_nominal_location {
            get {
                return ResourceManager.GetString("Pick_second_pad_nominal_location", resourceCulture);
            }
        }
        
        public static string Pick_Source_Points_Point_Groups_Object_to_Project_to {
            get {
                return ResourceManager.GetString("Pick_Source_Points_Point_Groups_Object_to_Project_to", resourceCulture);
            }
        }
        
        public static string Pick_the_apex__Enter_if_none__ {
            get {
                return ResourceManager.GetString("Pick_the_apex__Enter_if_none__", resourceCulture);
            }
        }
        
        public static string Pick_the_first_object_ {
            get {
                return ResourceManager.GetString("Pick_the_first_object_", resourceCulture);
            }
        }
        
        public static string Pick_the_first_object_cloud_point_vector {
            get {
                return ResourceManager.GetString("Pick_the_first_object_cloud_point_vector", resourceCulture);
            }
        }
        
        public static string Pick_the_object_defining_the_pattern_center__Enter_to_fit_a_center_from_the_features__ {
            get {
                // The key is written as two literals joined with an empty string. Both are
                // constants, so the key equals the first literal alone, and the extra piece
                // changes nothing in the lookup.
                return ResourceManager.GetString("Pick_the_object_defining_the_pattern_center__Enter_to_fit_a_center_from_the_features__" +
                        "", resourceCulture);
            }
        }
        
        public static string Pick_the_pattern_features {
            get {
                return ResourceManager.GetString("Pick_the_pattern_features", resourceCulture);
            }
        }
        
        public static string Pick_the_second_object_ {
            get {
                return ResourceManager.GetString("Pick_the_second_object_", resourceCulture);
            }
        }
        
        public static string Pick_the_second_object_cloud_point_vector {
            get {
                return ResourceManager.GetString("Pick_the_second_object_cloud_point_vector", resourceCulture);
            }
        }
        
        /// <summary>
        /// PickFixedCloudAlignmentPointNPrompt and PickMovingCloudAlignmentPointNPrompt are
        /// independent entries. The getter returns the stored text without inserting any value of
        /// its own.
        /// </summary>
        public static string PickFixedCloudAlignmentPointNPrompt {
            get {
                return ResourceManager.GetString("PickFixedCloudAlignmentPointNPrompt", resourceCulture);
            }
        }
        
        public static string PickFixedCloudPrompt {
            get {
                return ResourceManager.GetString("PickFixedCloudPrompt", resourceCulture);
            }
        }
        
        public static string PickMovingCloudAlignmentPointNPrompt {
            get {
                return ResourceManager.GetString("PickMovingCloudAlignmentPointNPrompt", resourceCulture);
            }
        }
        
        public static string PickMovingCloudPrompt {
            get {
                return ResourceManager.GetString("PickMovingCloudPrompt", resourceCulture);
            }
        }
        
        public static string PointInstrumentAndMeasurePromptText {
            get {
                return ResourceManager.GetString("PointInstrumentAndMeasurePromptText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reference_Point sits among the prompts but is looked up exactly like them. The manager
        /// does not tell short labels apart from longer prompt sentences.
        /// </summary>
        public static string Reference_Point {
            get {
                return ResourceManager.GetString("Reference_Point", resourceCulture);
            }
        }
        
        public static string RepositionAnchorPrompt {
            get {
                return ResourceManager.GetString("RepositionAnchorPrompt", resourceCulture);
            }
        }
        
        public static string Search_Length {
            get {
                return ResourceManager.GetString("Search_Length", resourceCulture);
            }
        }
        
        public static string Second_Pad_Location {
            get {
                return ResourceManager.GetString("Second_Pad_Location", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second_Pad_Not_Inline is served from the same table as the pad location prompts. Its
        /// presence or absence has no effect on those neighbouring keys.
        /// </summary>
        public static string Second_Pad_Not_Inline {
            get {
                return ResourceManager.GetString("Second_Pad_Not_Inline", resourceCulture);
            }
        }
        
        public static string Select_a_cloud_point_corresponding_to_the_reference_point__Enter_when_done_ {
            get {
                return ResourceManager.GetString("Select_a_cloud_point_corresponding_to_the_reference_point__Enter_when_done_", resourceCulture);
            }
        }
        
        public static string Select_CAD {
            get {
                return ResourceManager.GetString("Select_CAD", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key spells ENTER in upper case, while other keys spell Enter. Because the lookup is
        /// case-sensitive, retyping the key with the other casing would return null.
        /// </summary>
        public static string Select_CAD__ENTER_for_None_ {
            get {
                return ResourceManager.GetString("Select_CAD__ENTER_for_None_", resourceCulture);
            }
        }
        
        public static string Select_CAD_Features_to_Extract {
            get {
                return ResourceManager.GetString("Select_CAD_Features_to_Extract", resourceCulture);
            }
        }
        
        public static string Select_CAD_For_Normal {
            get {
                return ResourceManager.GetString("Select_CAD_For_Normal", resourceCulture);
            }
        }
        
        public static string Select_CAD_or_Mesh_References {
            get {
                return ResourceManager.GetString("Select_CAD_or_Mesh_References", resourceCulture);
            }
        }
        
        public static string Select_CAD_to_extract_from_ {
            get {
                return ResourceManager.GetString("Select_CAD_to_extract_from_", resourceCulture);
            }
        }
        
        public static string Select_Caliper_Input {
            get {
                return ResourceManager.GetString("Select_Caliper_Input", resourceCulture);
            }
        }
        
        public static string Select_Cloud_for_Alignment {
            get {
                return ResourceManager.GetString("Select_Cloud_for_Alignment", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key lookup is ordinal on the name. Spaces are never part of these keys, so every word
        /// boundary in the literal has to stay an underscore.
        /// </summary>
        public static string Select_cloud_points_to_copy_to_a_separate_cloud {
            get {
                return ResourceManager.GetString("Select_cloud_points_to_copy_to_a_separate_cloud", resourceCulture);
            }
        }
        
        public static string Select_cloud_points_to_fit {
            get {
                return ResourceManager.GetString("Select_cloud_points_to_fit", resourceCulture);
            }
        }
        
        public static string Select_Cloud_to_Cloud_Alignment {
            get {
                return ResourceManager.GetString("Select_Cloud_to_Cloud_Alignment", resourceCulture);
            }
        }
        
        public static string Select_clouds_for_the_Cross_Section {
            get {
                return ResourceManager.GetString("Select_clouds_for_the_Cross_Section", resourceCulture);
            }
        }
        
        public static string Select_clouds_to_merge {
            get {
                return ResourceManager.GetString("Select_clouds_to_merge", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select_Criteria_Window and Select_Watch_Window are separate keys, each resolved in the
        /// culture that applies at the time of the read.
        /// </summary>
        public static string Select_Criteria_Window {
            get {
                return ResourceManager.GetString("Select_Criteria_Window", resourceCulture);
            }
        }
        
        public static string Select_Cross_Section_Nominal_ {
            get {
                return ResourceManager.GetString("Select_Cross_Section_Nominal_", resourceCulture);
            }
        }
        
        public static string Select_Edge_Points_to_Extract {
            get {
                return ResourceManager.GetString("Select_Edge_Points_to_Extract", resourceCulture);
            }
        }
        
        public static string Select_Features_Comparisons_for_Alignment_ {
            get {
                return ResourceManager.GetString("Select_Features_Comparisons_for_Alignment_", resourceCulture);
            }
        }
        
        public static string Select_features_for_RPS_alignment_ {
            get {
                return ResourceManager.GetString("Select_features_for_RPS_alignment_", resourceCulture);
            }
        }
        
        public static string Select_features_to_clear_measurements_from {
            get {
                return ResourceManager.GetString("Select_features_to_clear_measurements_from", resourceCulture);
            }
        }
        
        public static string Select_features_to_define_direction {
            get {
                return ResourceManager.GetString("Select_features_to_define_direction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select_GD_T_Check keeps an underscore wherever the key has one, so the property name and
        /// the GetString literal remain identical.
        /// </summary>
        public static string Select_GD_T_Check {
            get {
                return ResourceManager.GetString("Select_GD_T_Check", resourceCulture);
            }
        }
        
        public static string Select_General_Surface_Feature {
            get {
                return ResourceManager.GetString("Select_General_Surface_Feature", resourceCulture);
            }
        }
        
        public static string Select_Items_to_Add {
            get {
                return ResourceManager.GetString("Select_Items_to_Add", resourceCulture);
            }
        }
        
        public static string Select_Items_to_Export {
            get {
                return ResourceManager.GetString("Select_Items_to_Export", resourceCulture);
            }
        }
        
        public static string Select_Measured_Cloud_or_Mesh_for_Alignment {
            get {
                return ResourceManager.GetString("Select_Measured_Cloud_or_Mesh_for_Alignment", resourceCulture);
            }
        }
        
        public static string Select_Objects {
            get {
                return ResourceManager.GetString("Select_Objects", resourceCulture);
            }
        }
        
        public static string Select_Perimeters {
            get {
                return ResourceManager.GetString("Select_Perimeters", resourceCulture);
            }
        }
        
        public static string Select_Plane_to_Create_New_Cross_Section_Cut {
            get {
                return ResourceManager.GetString("Select_Plane_to_Create_New_Cross_Section_Cut", resourceCulture);
            }
        }
        
        public static string Select_Points_Point_Groups_Clouds_to_Project {
            get {
                return ResourceManager.GetString("Select_Points_Point_Groups_Clouds_to_Project", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select_reference_frame_ and Select_working_frame_ both end in an underscore that belongs
        /// to the key. Dropping it from either literal breaks only that one property.
        /// </summary>
        public static string Select_reference_frame_ {
            get {
                return ResourceManager.GetString("Select_reference_frame_", resourceCulture);
            }
        }
        
        public static string Select_Report {
            get {
                return ResourceManager.GetString("Select_Report", resourceCulture);
            }
        }
        
        public static string Select_Scale_Bar {
            get {
                return ResourceManager.GetString("Select_Scale_Bar", resourceCulture);
            }
        }
        
        public static string Select_Spreadsheet {
            get {
                return ResourceManager.GetString("Select_Spreadsheet", resourceCulture);
            }
        }
        
        public static string Select_Surface_Points_to_Extract {
            get {
                return ResourceManager.GetString("Select_Surface_Points_to_Extract", resourceCulture);
            }
        }
        
        public static string Select_Target_Point_ {
            get {
                return ResourceManager.GetString("Select_Target_Point_", resourceCulture);
            }
        }
        
        public static string Select_targets_to_project_to {
            get {
                return ResourceManager.GetString("Select_targets_to_project_to", resourceCulture);
            }
        }
        
        public static string Select_Template {
            get {
                return ResourceManager.GetString("Select_Template", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two instrument selection getters for connect or disconnect and for the overview
        /// camera each hold their own text. Neither composes its text from the other.
        /// </summary>
        public static string Select_the_instrument_to_connect_or_disconnect {
            get {
                return ResourceManager.GetString("Select_the_instrument_to_connect_or_disconnect", resourceCulture);
            }
        }
        
        public static string Select_the_instrument_to_show_the_overview_camera {
            get {
                return ResourceManager.GetString("Select_the_instrument_to_show_the_overview_camera", resourceCulture);
            }
        }
        
        public static string Select_the_item_to_freeze_or_thaw {
            get {
                return ResourceManager.GetString("Select_the_item_to_freeze_or_thaw", resourceCulture);
            }
        }
        
        public static string Select_the_measurement_target_for_this_action {
            get {
                return ResourceManager.GetString("Select_the_measurement_target_for_this_action", resourceCulture);
            }
        }
        
        public static string Select_the_Target_Instrument {
            get {
                return ResourceManager.GetString("Select_the_Target_Instrument", resourceCulture);
            }
        }
        
        public static string Select_Watch_Window {
            get {
                return ResourceManager.GetString("Select_Watch_Window", resourceCulture);
            }
        }
        
        public static string Select_working_frame_ {
            get {
                return ResourceManager.GetString("Select_working_frame_", resourceCulture);
            }
        }
        
        public static string SelectAlignmentFramePrompt {
            get {
                return ResourceManager.GetString("SelectAlignmentFramePrompt", resourceCulture);
            }
        }
        
        public static string SelectBundleReferencePoints {
            get {
                return ResourceManager.GetString("SelectBundleReferencePoints", resourceCulture);
            }
        }
        
        /// <summary>
        /// SelectCADFacesForHoles writes CAD in capitals, while SelectCadFacesToDeletePrompt and
        /// SelectCadFacesToReversePrompt write Cad. The exact casing of each literal must match its
        /// stored entry.
        /// </summary>
        public static string SelectCADFacesForHoles {
            get {
                return ResourceManager.GetString("SelectCADFacesForHoles", resourceCulture);
            }
        }
        
        public static string SelectCadFacesToDeletePrompt {
            get {
                return ResourceManager.GetString("SelectCadFacesToDeletePrompt", resourceCulture);
            }
        }
        
        public static string SelectCadFacesToReversePrompt {
            get {
                return ResourceManager.GetString("SelectCadFacesToReversePrompt", resourceCulture);
            }
        }
        
        public static string SelectCloudsForExtractingEdgePoint {
            get {
                return ResourceManager.GetString("SelectCloudsForExtractingEdgePoint", resourceCulture);
            }
        }
        
        public static string SelectCloudsForMeshPrompt {
            get {
                return ResourceManager.GetString("SelectCloudsForMeshPrompt", resourceCulture);
            }
        }
        
        public static string SelectCloudsOrScanPassesToAddToThisFeature {
            get {
                return ResourceManager.GetString("SelectCloudsOrScanPassesToAddToThisFeature", resourceCulture);
            }
        }
        
        /// <summary>
        /// SelectComparisonActualsPrompt and Pick_Comparison_Actuals are different keys with
        /// different names. The manager relates them in no way, so each needs its own entry in
        /// every translated culture.
        /// </summary>
        public static string SelectComparisonActualsPrompt {
            get {
                return ResourceManager.GetString("SelectComparisonActualsPrompt", resourceCulture);
            }
        }
        
        public static string SelectComparisonReferencesPrompt {
            get {
                return ResourceManager.GetString("SelectComparisonReferencesPrompt", resourceCulture);
            }
        }
        
        public static string SelectDriftCheckReferencesPrompt {
            get {
                return ResourceManager.GetString("SelectDriftCheckReferencesPrompt", resourceCulture);
            }
        }
        
        public static string SelectFaceForPerimeterPrompt {
            get {
                return ResourceManager.GetString("SelectFaceForPerimeterPrompt", resourceCulture);
            }
        }
        
        public static string SelectFacesForPerimetersPrompt {
            get {
                return ResourceManager.GetString("SelectFacesForPerimetersPrompt", resourceCulture);
            }
        }
        
        public static string SelectFeaturesToAddToPatternPrompt {
            get {
                return ResourceManager.GetString("SelectFeaturesToAddToPatternPrompt", resourceCulture);
            }
        }
        
        public static string SelectGraphicsView {
            get {
                return ResourceManager.GetString("SelectGraphicsView", resourceCulture);
            }
        }
        
        public static string SelectHoleDefiningFeaturePrompt {
            get {
                return ResourceManager.GetString("SelectHoleDefiningFeaturePrompt", resourceCulture);
            }
        }
        
        public static string SelectInputsToAddPrompt {
            get {
                return ResourceManager.GetString("SelectInputsToAddPrompt", resourceCulture);
            }
        }
        
        public static string SelectInstrumentsForNetworkAlignmentPrompt {
            get {
                return ResourceManager.GetString("SelectInstrumentsForNetworkAlignmentPrompt", resourceCulture);
            }
        }
        
        public static string SelectItemsForPerimeterPrompt {
            get {
                return ResourceManager.GetString("SelectItemsForPerimeterPrompt", resourceCulture);
            }
        }
        
        public static string SelectItemsToWatch {
            get {
                return ResourceManager.GetString("SelectItemsToWatch", resourceCulture);
            }
        }
        
        /// <summary>
        /// A key ending in UndoDescription is read from the same table as the prompts. This getter
        /// applies the same Culture and the same null-on-missing rule as every other.
        /// </summary>
        public static string SelectMeasurementTargetForActionUndoDescription {
            get {
                return ResourceManager.GetString("SelectMeasurementTargetForActionUndoDescription", resourceCulture);
            }
        }
        
        public static string SelectMirrorObjectPromptText {
            get {
                return ResourceManager.GetString("SelectMirrorObjectPromptText", resourceCulture);
            }
        }
        
        /// <summary>
        /// SelectObjectDefiningZAxis and SelectOriginFeaturePrompt are looked up by name on each
        /// read; nothing here orders them or links them together.
        /// </summary>
        public static string SelectObjectDefiningZAxis {
            get {
                return ResourceManager.GetString("SelectObjectDefiningZAxis", resourceCulture);
            }
        }
        
        public static string SelectObjectsToCallOutPrompt {
            get {
                return ResourceManager.GetString("SelectObjectsToCallOutPrompt", resourceCulture);
            }
        }
        
        public static string SelectObjectsToRecompute {
            get {
                return ResourceManager.GetString("SelectObjectsToRecompute", resourceCulture);
            }
        }
        
        public static string SelectObjectsWhoseFramesShouldBeAveraged {
            get {
                return ResourceManager.GetString("SelectObjectsWhoseFramesShouldBeAveraged", resourceCulture);
            }
        }
        
        public static string SelectOriginFeaturePrompt {
            get {
                return ResourceManager.GetString("SelectOriginFeaturePrompt", resourceCulture);
            }
        }
        
        public static string SelectPointsForPerimetersPrompt {
            get {
                return ResourceManager.GetString("SelectPointsForPerimetersPrompt", resourceCulture);
            }
        }
        
        public static string SelectPointsToRemoveAsBoundaryPointsPrompt {
            get {
                return ResourceManager.GetString("SelectPointsToRemoveAsBoundaryPointsPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The primary, secondary and tertiary getters are three independent keys. Note that
        /// SelectTertiaryFeaturePrompt is singular while the other two are plural, and the literals
        /// must keep that difference.
        /// </summary>
        public static string SelectPrimaryFeaturesPrompt {
            get {
                return ResourceManager.GetString("SelectPrimaryFeaturesPrompt", resourceCulture);
            }
        }
        
        public static string SelectProjectableObjectsToServeAsTriggers {
            get {
                return ResourceManager.GetString("SelectProjectableObjectsToServeAsTriggers", resourceCulture);
            }
        }
        
        public static string SelectReportingFramePrompt {
            get {
                return ResourceManager.GetString("SelectReportingFramePrompt", resourceCulture);
            }
        }
        
        public static string SelectRpsAlignmentFramePrompt {
            get {
                return ResourceManager.GetString("SelectRpsAlignmentFramePrompt", resourceCulture);
            }
        }
        
        public static string SelectSecondaryFeaturesPrompt {
            get {
                return ResourceManager.GetString("SelectSecondaryFeaturesPrompt", resourceCulture);
            }
        }
        
        public static string SelectTertiaryFeaturePrompt {
            get {
                return ResourceManager.GetString("SelectTertiaryFeaturePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Set_Caliper_Pad_Radius returns text only. Any numeric value it may describe is not
        /// parsed or checked here.
        /// </summary>
        public static string Set_Caliper_Pad_Radius {
            get {
                return ResourceManager.GetString("Set_Caliper_Pad_Radius", resourceCulture);
            }
        }
        
        public static string Set_Cross_Section_Actual {
            get {
                return ResourceManager.GetString("Set_Cross_Section_Actual", resourceCulture);
            }
        }
        
        public static string Set_Cross_Section_Nominal {
            get {
                return ResourceManager.GetString("Set_Cross_Section_Nominal", resourceCulture);
            }
        }
        
        /// <summary>
        /// A new text needs both a getter carrying its key literal and an entry under that exact
        /// name in the resources. Without the entry the getter returns null in every culture.
        /// </summary>
        public static string Set_Spreadsheet_To_Save {
            get {
                return ResourceManager.GetString("Set_Spreadsheet_To_Save", resourceCulture);
            }
        }
    }
}
