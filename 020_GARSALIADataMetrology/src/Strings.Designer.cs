namespace GARSALIA.Data.Metrology
{
    using System;
    using System.Runtime.CompilerServices;
    using GARSALIA.Core;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Strings : GARSALIA.Core.ITranslationTable
    {
#region Property-style accessors for English strings in the original culture.

        /// <summary>Looks up a localized string similar to {0} and more.</summary>
        public static string AndMore
        {
            get
            {
                return GetString("AndMore");
            }
        }

        /// <summary>Looks up a localized string similar to Movement cancelled, and the alignment sent did not include enough matching points to generate a rigid/singular transformation. Please try transforming again and select more matching points..</summary>
        public static string MovementCancelledNotRigid
        {
            get
            {
                return GetString("MovementCancelledNotRigid");
            }
        }

        /// <summary>Looks up a localized string similar to Actual.</summary>
        public static string Actual
        {
            get
            {
                return GetString("Actual");
            }
        }

        /// <summary>Looks up a localized string similar to Actuals.</summary>
        public static string Actuals
        {
            get
            {
                return GetString("Actuals");
            }
        }

        /// <summary>Looks up a localized string similar to Alignment (error vectors).</summary>
        public static string Alignment_Error_Vectors
        {
            get
            {
                return GetString("Alignment_Error_Vectors");
            }
        }

        /// <summary>Looks up a localized string similar to Angle between.</summary>
        public static string Angle_Between
        {
            get
            {
                return GetString("Angle_Between");
            }
        }

        /// <summary>Looks up a localized string similar to Angular dimension.</summary>
        public static string Angular_Dimension
        {
            get
            {
                return GetString("Angular_Dimension");
            }
        }

        /// <summary>Looks up a localized string similar to Apex angle.</summary>
        public static string Apex_Angle
        {
            get
            {
                return GetString("Apex_Angle");
            }
        }

        /// <summary>Looks up a localized string similar to Arc.</summary>
        public static string Arc
        {
            get
            {
                return GetString("Arc");
            }
        }

        /// <summary>Looks up a localized string similar to Automeasure.</summary>
        public static string Automeasure
        {
            get
            {
                return GetString("Automeasure");
            }
        }

        /// <summary>Looks up a localized string similar to Best fit (to points).</summary>
        public static string Best_Fit_to_Points_Alignment
        {
            get
            {
                return GetString("Best_Fit_to_Points_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Datum alignment.</summary>
        public static string Datum_Alignment
        {
            get
            {
                return GetString("Datum_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to CAD model.</summary>
        public static string CAD_Model
        {
            get
            {
                return GetString("CAD_Model");
            }
        }

        /// <summary>Looks up a localized string similar to CAD or mesh.</summary>
        public static string CAD_or_Mesh
        {
            get
            {
                return GetString("CAD_or_Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Callout.</summary>
        public static string Callout
        {
            get
            {
                return GetString("Callout");
            }
        }

        /// <summary>Looks up a localized string similar to Callouts.</summary>
        public static string Callouts
        {
            get
            {
                return GetString("Callouts");
            }
        }

        /// <summary>Looks up a localized string similar to Cardinal points.</summary>
        public static string Cardinal_Points
        {
            get
            {
                return GetString("Cardinal_Points");
            }
        }

        /// <summary>Looks up a localized string similar to Center.</summary>
        public static string Center
        {
            get
            {
                return GetString("Center");
            }
        }

        /// <summary>Looks up a localized string similar to Checks.</summary>
        public static string Checks
        {
            get
            {
                return GetString("Checks");
            }
        }

        /// <summary>Looks up a localized string similar to Circle.</summary>
        public static string Circle
        {
            get
            {
                return GetString("Circle");
            }
        }

        /// <summary>Looks up a localized string similar to Circles.</summary>
        public static string Circles
        {
            get
            {
                return GetString("Circles");
            }
        }

        /// <summary>Looks up a localized string similar to Circularity.</summary>
        public static string Circularity
        {
            get
            {
                return GetString("Circularity");
            }
        }

        /// <summary>Looks up a localized string similar to Clip plane.</summary>
        public static string Clip_Plane
        {
            get
            {
                return GetString("Clip_Plane");
            }
        }

        /// <summary>Looks up a localized string similar to Clipping.</summary>
        public static string Clipping
        {
            get
            {
                return GetString("Clipping");
            }
        }

        /// <summary>Looks up a localized string similar to Cloud.</summary>
        public static string Cloud
        {
            get
            {
                return GetString("Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Cloud Feature.</summary>
        public static string CloudFeature
        {
            get
            {
                return GetString("CloudFeature");
            }
        }

        /// <summary>Looks up a localized string similar to Cloud Metadata will be hidden. These truncated datasets contain metadata that is not consistent with the complete set (e.g. voxel dimensions or transformation data), creating potential risks. Please re-import the complete cloud if needed..</summary>
        public static string CloudMetadataWillBeHidden
        {
            get
            {
                return GetString("CloudMetadataWillBeHidden");
            }
        }

        /// <summary>Looks up a localized string similar to The new transformation conflicts with {0} other alignments. Do you want to apply this new alignment, removing the conflicting ones?.</summary>
        public static string ConflictWithOtherAlignments
        {
            get
            {
                return GetString("ConflictWithOtherAlignments");
            }
        }

        /// <summary>Looks up a localized string similar to Best fit (to CAD/mesh).</summary>
        public static string Best_Fit_to_Surface_Alignment
        {
            get
            {
                return GetString("Best_Fit_to_Surface_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to ICP (cloud to cloud).</summary>
        public static string Cloud_to_Cloud_Alignment
        {
            get
            {
                return GetString("Cloud_to_Cloud_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Cloud slice.</summary>
        public static string Cloud_Slice
        {
            get
            {
                return GetString("Cloud_Slice");
            }
        }

        /// <summary>Looks up a localized string similar to Composite Group.</summary>
        public static string Composite_Group
        {
            get
            {
                return GetString("Composite_Group");
            }
        }

        /// <summary>Looks up a localized string similar to Computed nominal.</summary>
        public static string Computed_Nominal
        {
            get
            {
                return GetString("Computed_Nominal");
            }
        }

        /// <summary>Looks up a localized string similar to Cone.</summary>
        public static string Cone
        {
            get
            {
                return GetString("Cone");
            }
        }

        /// <summary>Looks up a localized string similar to Cross section cut.</summary>
        public static string Cross_Section_Cut
        {
            get
            {
                return GetString("Cross_Section_Cut");
            }
        }

        /// <summary>Looks up a localized string similar to Cross section analysis.</summary>
        public static string Cross_Section_Analysis
        {
            get
            {
                return GetString("Cross_Section_Analysis");
            }
        }

        /// <summary>Looks up a localized string similar to Cut planes.</summary>
        public static string Cut_Planes
        {
            get
            {
                return GetString("Cut_Planes");
            }
        }

        /// <summary>Looks up a localized string similar to Custom feature.</summary>
        public static string Custom_Feature
        {
            get
            {
                return GetString("Custom_Feature");
            }
        }

        /// <summary>Looks up a localized string similar to Cylinder.</summary>
        public static string Cylinder
        {
            get
            {
                return GetString("Cylinder");
            }
        }

        /// <summary>Looks up a localized string similar to Cylindricity.</summary>
        public static string Cylindricity
        {
            get
            {
                return GetString("Cylindricity");
            }
        }

        /// <summary>Looks up a localized string similar to Data fields.</summary>
        public static string DataFields
        {
            get
            {
                return GetString("DataFields");
            }
        }

        /// <summary>Looks up a localized string similar to Datum.</summary>
        public static string Datum
        {
            get
            {
                return GetString("Datum");
            }
        }

        /// <summary>Looks up a localized string similar to Dimensions.</summary>
        public static string Dimensions
        {
            get
            {
                return GetString("Dimensions");
            }
        }

        /// <summary>Looks up a localized string similar to Direction features.</summary>
        public static string Direction_Features
        {
            get
            {
                return GetString("Direction_Features");
            }
        }

        /// <summary>Looks up a localized string similar to Diameter.</summary>
        public static string Diameter
        {
            get
            {
                return GetString("Diameter");
            }
        }

        /// <summary>Looks up a localized string similar to Instrument drift check.</summary>
        public static string Drift_Check
        {
            get
            {
                return GetString("Drift_Check");
            }
        }

        /// <summary>Looks up a localized string similar to Duplicate.</summary>
        public static string Duplicate
        {
            get
            {
                return GetString("Duplicate");
            }
        }

        /// <summary>Looks up a localized string similar to Edge point.</summary>
        public static string Edge_Point
        {
            get
            {
                return GetString("Edge_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Ellipse.</summary>
        public static string Ellipse
        {
            get
            {
                return GetString("Ellipse");
            }
        }

        /// <summary>Looks up a localized string similar to Endpoint A.</summary>
        public static string End_Point_A
        {
            get
            {
                return GetString("End_Point_A");
            }
        }

        /// <summary>Looks up a localized string similar to Endpoint B.</summary>
        public static string End_Point_B
        {
            get
            {
                return GetString("End_Point_B");
            }
        }

        /// <summary>Looks up a localized string similar to End X.</summary>
        public static string EndX
        {
            get
            {
                return GetString("EndX");
            }
        }

        /// <summary>Looks up a localized string similar to End Y.</summary>
        public static string EndY
        {
            get
            {
                return GetString("EndY");
            }
        }

        /// <summary>Looks up a localized string similar to End Z.</summary>
        public static string EndZ
        {
            get
            {
                return GetString("EndZ");
            }
        }

        /// <summary>Looks up a localized string similar to Error cloud.</summary>
        public static string Error_Cloud
        {
            get
            {
                return GetString("Error_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Error mesh.</summary>
        public static string Error_Mesh
        {
            get
            {
                return GetString("Error_Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Extraction cloud.</summary>
        public static string Extraction_Cloud
        {
            get
            {
                return GetString("Extraction_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Surface filter.</summary>
        public static string Surface_Filter
        {
            get
            {
                return GetString("Surface_Filter");
            }
        }

        /// <summary>Looks up a localized string similar to Extraction mesh.</summary>
        public static string Extraction_Mesh
        {
            get
            {
                return GetString("Extraction_Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Failed to import file due to an invalid file or format!.</summary>
        public static string FileImportFailed
        {
            get
            {
                return GetString("FileImportFailed");
            }
        }

        /// <summary>Looks up a localized string similar to Filter geometry.</summary>
        public static string Filter_Geometry
        {
            get
            {
                return GetString("Filter_Geometry");
            }
        }

        /// <summary>Looks up a localized string similar to Ring band cloud.</summary>
        public static string RingBand_Cloud
        {
            get
            {
                return GetString("RingBand_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Best Fit Points cloud.</summary>
        public static string BestFitPoints_Cloud
        {
            get
            {
                return GetString("BestFitPoints_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Fast and smoothed.</summary>
        public static string FastAndSmoothed
        {
            get
            {
                return GetString("FastAndSmoothed");
            }
        }

        /// <summary>Looks up a localized string similar to Features.</summary>
        public static string Features
        {
            get
            {
                return GetString("Features");
            }
        }

        /// <summary>Looks up a localized string similar to Feature.</summary>
        public static string Feature
        {
            get
            {
                return GetString("Feature");
            }
        }

        /// <summary>Looks up a localized string similar to Filtered cloud.</summary>
        public static string Filtered_Cloud
        {
            get
            {
                return GetString("Filtered_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Curve.</summary>
        public static string Curve
        {
            get
            {
                return GetString("Curve");
            }
        }

        /// <summary>Looks up a localized string similar to First pad filtered cloud.</summary>
        public static string First_Pad_Filtered_Cloud
        {
            get
            {
                return GetString("First_Pad_Filtered_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Second pad filtered cloud.</summary>
        public static string Second_Pad_Filtered_Cloud
        {
            get
            {
                return GetString("Second_Pad_Filtered_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to First pad critical point.</summary>
        public static string First_Pad_Critical_Point
        {
            get
            {
                return GetString("First_Pad_Critical_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Second pad critical point.</summary>
        public static string Second_Pad_Critical_Point
        {
            get
            {
                return GetString("Second_Pad_Critical_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Caliper.</summary>
        public static string Caliper
        {
            get
            {
                return GetString("Caliper");
            }
        }

        /// <summary>Looks up a localized string similar to Fit (error vectors).</summary>
        public static string Fit_Error_Vectors
        {
            get
            {
                return GetString("Fit_Error_Vectors");
            }
        }

        /// <summary>Looks up a localized string similar to Flatness.</summary>
        public static string Flatness
        {
            get
            {
                return GetString("Flatness");
            }
        }

        /// <summary>Looks up a localized string similar to Final mesh.</summary>
        public static string Final_Mesh
        {
            get
            {
                return GetString("Final_Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Focal length.</summary>
        public static string Focal_Length
        {
            get
            {
                return GetString("Focal_Length");
            }
        }

        /// <summary>Looks up a localized string similar to Frame.</summary>
        public static string Frame
        {
            get
            {
                return GetString("Frame");
            }
        }

        /// <summary>Looks up a localized string similar to Frame alignment.</summary>
        public static string Frame_Alignment
        {
            get
            {
                return GetString("Frame_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Statistics.</summary>
        public static string Statistics
        {
            get
            {
                return GetString("Statistics");
            }
        }

        /// <summary>Looks up a localized string similar to GD&amp;T.</summary>
        public static string GDT_Checks
        {
            get
            {
                return GetString("GDT_Checks");
            }
        }

        /// <summary>Looks up a localized string similar to Geometry feature.</summary>
        public static string Geometry_Feature
        {
            get
            {
                return GetString("Geometry_Feature");
            }
        }

        /// <summary>Looks up a localized string similar to Grid cloud.</summary>
        public static string Grid_Cloud
        {
            get
            {
                return GetString("Grid_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Group name.</summary>
        public static string Group_Name
        {
            get
            {
                return GetString("Group_Name");
            }
        }

        /// <summary>Looks up a localized string similar to Guide point.</summary>
        public static string Guide_Point
        {
            get
            {
                return GetString("Guide_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Guide points.</summary>
        public static string Guide_Points
        {
            get
            {
                return GetString("Guide_Points");
            }
        }

        /// <summary>Looks up a localized string similar to Hidden.</summary>
        public static string Hidden
        {
            get
            {
                return GetString("Hidden");
            }
        }

        /// <summary>Looks up a localized string similar to High point.</summary>
        public static string High_Point
        {
            get
            {
                return GetString("High_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Image.</summary>
        public static string Image
        {
            get
            {
                return GetString("Image");
            }
        }

        /// <summary>Looks up a localized string similar to Import instruments.</summary>
        public static string Import_Instrument
        {
            get
            {
                return GetString("Import_Instrument");
            }
        }

        /// <summary>Looks up a localized string similar to Importing Cloud.</summary>
        public static string ImportingCloud
        {
            get
            {
                return GetString("ImportingCloud");
            }
        }

        /// <summary>Looks up a localized string similar to Importing Geometry.</summary>
        public static string ImportingGeometry
        {
            get
            {
                return GetString("ImportingGeometry");
            }
        }

        /// <summary>Looks up a localized string similar to Importing Mesh.</summary>
        public static string ImportingMesh
        {
            get
            {
                return GetString("ImportingMesh");
            }
        }

        /// <summary>Looks up a localized string similar to Inputs.</summary>
        public static string Input
        {
            get
            {
                return GetString("Input");
            }
        }

        /// <summary>Looks up a localized string similar to Instrument.</summary>
        public static string Instrument
        {
            get
            {
                return GetString("Instrument");
            }
        }

        /// <summary>Looks up a localized string similar to Instruments.</summary>
        public static string Instruments
        {
            get
            {
                return GetString("Instruments");
            }
        }

        /// <summary>Looks up a localized string similar to Intersection.</summary>
        public static string Intersection
        {
            get
            {
                return GetString("Intersection");
            }
        }

        /// <summary>Looks up a localized string similar to Intersections.</summary>
        public static string Intersections
        {
            get
            {
                return GetString("Intersections");
            }
        }

        /// <summary>Looks up a localized string similar to Intersector.</summary>
        public static string Intersector
        {
            get
            {
                return GetString("Intersector");
            }
        }

        /// <summary>Looks up a localized string similar to Length.</summary>
        public static string Length
        {
            get
            {
                return GetString("Length");
            }
        }

        /// <summary>Looks up a localized string similar to Level frame.</summary>
        public static string Level_Frame
        {
            get
            {
                return GetString("Level_Frame");
            }
        }

        /// <summary>Looks up a localized string similar to Line.</summary>
        public static string Line
        {
            get
            {
                return GetString("Line");
            }
        }

        /// <summary>Looks up a localized string similar to Linear dimension.</summary>
        public static string Linear_Dimension
        {
            get
            {
                return GetString("Linear_Dimension");
            }
        }

        /// <summary>Looks up a localized string similar to Locator.</summary>
        public static string Locator
        {
            get
            {
                return GetString("Locator");
            }
        }

        /// <summary>Looks up a localized string similar to Low point.</summary>
        public static string Low_Point
        {
            get
            {
                return GetString("Low_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Major radius.</summary>
        public static string Major_Radius
        {
            get
            {
                return GetString("Major_Radius");
            }
        }

        /// <summary>Looks up a localized string similar to Measured cloud.</summary>
        public static string Measured_Cloud
        {
            get
            {
                return GetString("Measured_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Measurement order.</summary>
        public static string Measurement_Order
        {
            get
            {
                return GetString("Measurement_Order");
            }
        }

        /// <summary>Looks up a localized string similar to Measurements.</summary>
        public static string Measurements
        {
            get
            {
                return GetString("Measurements");
            }
        }

        /// <summary>Looks up a localized string similar to Mesh.</summary>
        public static string Mesh
        {
            get
            {
                return GetString("Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Metrology data.</summary>
        public static string Metrology_Data
        {
            get
            {
                return GetString("Metrology_Data");
            }
        }

        /// <summary>Looks up a localized string similar to Move.</summary>
        public static string Control
        {
            get
            {
                return GetString("Control");
            }
        }

        /// <summary>Looks up a localized string similar to Minor radius.</summary>
        public static string Minor_Radius
        {
            get
            {
                return GetString("Minor_Radius");
            }
        }

        /// <summary>Looks up a localized string similar to Minimal.</summary>
        public static string Minimal
        {
            get
            {
                return GetString("Minimal");
            }
        }

        /// <summary>Looks up a localized string similar to Name.</summary>
        public static string Name
        {
            get
            {
                return GetString("Name");
            }
        }

        /// <summary>Looks up a localized string similar to Network alignment.</summary>
        public static string Network_Alignment
        {
            get
            {
                return GetString("Network_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Nominal.</summary>
        public static string Nominal
        {
            get
            {
                return GetString("Nominal");
            }
        }

        /// <summary>Looks up a localized string similar to Nominal axis to actual center.</summary>
        public static string Nominal_Axis_to_Actual_Center
        {
            get
            {
                return GetString("Nominal_Axis_to_Actual_Center");
            }
        }

        /// <summary>Looks up a localized string similar to Nominal center to actual center.</summary>
        public static string Nominal_Center_to_Actual_Center
        {
            get
            {
                return GetString("Nominal_Center_to_Actual_Center");
            }
        }

        /// <summary>Looks up a localized string similar to Nominal points.</summary>
        public static string Nominal_Points
        {
            get
            {
                return GetString("Nominal_Points");
            }
        }

        /// <summary>Looks up a localized string similar to The reported nominals and actuals don&apos;t correspond!.</summary>
        public static string NomsAndActualsDontCorrespond
        {
            get
            {
                return GetString("NomsAndActualsDontCorrespond");
            }
        }

        /// <summary>Looks up a localized string similar to Can&apos;t create the desired geometry type since the extracted outputs and selected geometry type don&apos;t match. Please try changing the surface filter or the geometry type..</summary>
        public static string NonMatchingGeometryType
        {
            get
            {
                return GetString("NonMatchingGeometryType");
            }
        }

        /// <summary>Looks up a localized string similar to Object mid point.</summary>
        public static string Object_Mid_Point
        {
            get
            {
                return GetString("Object_Mid_Point");
            }
        }

        /// <summary>Looks up a localized string similar to Contributors.</summary>
        public static string Contributors
        {
            get
            {
                return GetString("Contributors");
            }
        }

        /// <summary>Looks up a localized string similar to Options.</summary>
        public static string Options
        {
            get
            {
                return GetString("Options");
            }
        }

        /// <summary>Looks up a localized string similar to Origin.</summary>
        public static string Origin
        {
            get
            {
                return GetString("Origin");
            }
        }

        /// <summary>Looks up a localized string similar to Outputs.</summary>
        public static string Output
        {
            get
            {
                return GetString("Output");
            }
        }

        /// <summary>Looks up a localized string similar to Paraboloid.</summary>
        public static string Paraboloid
        {
            get
            {
                return GetString("Paraboloid");
            }
        }

        /// <summary>Looks up a localized string similar to Pass.</summary>
        public static string Pass_Noun
        {
            get
            {
                return GetString("Pass_Noun");
            }
        }

        /// <summary>Looks up a localized string similar to Pattern of features.</summary>
        public static string Pattern_of_Features
        {
            get
            {
                return GetString("Pattern_of_Features");
            }
        }

        /// <summary>Looks up a localized string similar to Perimeter feature.</summary>
        public static string PerimeterFeature
        {
            get
            {
                return GetString("PerimeterFeature");
            }
        }

        /// <summary>Looks up a localized string similar to Perimeters.</summary>
        public static string Perimeters
        {
            get
            {
                return GetString("Perimeters");
            }
        }

        /// <summary>Looks up a localized string similar to Plane.</summary>
        public static string Plane
        {
            get
            {
                return GetString("Plane");
            }
        }

        /// <summary>Looks up a localized string similar to Playlist.</summary>
        public static string Playlist
        {
            get
            {
                return GetString("Playlist");
            }
        }

        /// <summary>Looks up a localized string similar to Point.</summary>
        public static string Point
        {
            get
            {
                return GetString("Point");
            }
        }

        /// <summary>Looks up a localized string similar to Point cloud.</summary>
        public static string Point_Cloud
        {
            get
            {
                return GetString("Point_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Point group.</summary>
        public static string Point_Group
        {
            get
            {
                return GetString("Point_Group");
            }
        }

        /// <summary>Looks up a localized string similar to Point groups.</summary>
        public static string Point_Groups
        {
            get
            {
                return GetString("Point_Groups");
            }
        }

        /// <summary>Looks up a localized string similar to Point projector.</summary>
        public static string Point_Projector
        {
            get
            {
                return GetString("Point_Projector");
            }
        }

        /// <summary>Looks up a localized string similar to Points.</summary>
        public static string Points
        {
            get
            {
                return GetString("Points");
            }
        }

        /// <summary>Looks up a localized string similar to Primary axis.</summary>
        public static string Primary_Axis
        {
            get
            {
                return GetString("Primary_Axis");
            }
        }

        /// <summary>Looks up a localized string similar to Primary datums.</summary>
        public static string Primary_Datums
        {
            get
            {
                return GetString("Primary_Datums");
            }
        }

        /// <summary>Looks up a localized string similar to Quick alignment.</summary>
        public static string Quick_Alignment
        {
            get
            {
                return GetString("Quick_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Quick mesh.</summary>
        public static string Quick_Mesh
        {
            get
            {
                return GetString("Quick_Mesh");
            }
        }

        /// <summary>Looks up a localized string similar to Radius.</summary>
        public static string Radius
        {
            get
            {
                return GetString("Radius");
            }
        }

        /// <summary>Looks up a localized string similar to Reference.</summary>
        public static string Reference
        {
            get
            {
                return GetString("Reference");
            }
        }

        /// <summary>Looks up a localized string similar to Relationship alignment.</summary>
        public static string Relationship_Alignment
        {
            get
            {
                return GetString("Relationship_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Relationships.</summary>
        public static string Relationships
        {
            get
            {
                return GetString("Relationships");
            }
        }

        /// <summary>Looks up a localized string similar to Report.</summary>
        public static string Report
        {
            get
            {
                return GetString("Report");
            }
        }

        /// <summary>Looks up a localized string similar to Unable to visualize the transformation. Please try better matching features..</summary>
        public static string RoughAlignmentFailed
        {
            get
            {
                return GetString("RoughAlignmentFailed");
            }
        }

        /// <summary>Looks up a localized string similar to RPS alignment.</summary>
        public static string RPS_Alignment
        {
            get
            {
                return GetString("RPS_Alignment");
            }
        }

        /// <summary>Looks up a localized string similar to Secondary datums.</summary>
        public static string Secondary_Datums
        {
            get
            {
                return GetString("Secondary_Datums");
            }
        }

        /// <summary>Looks up a localized string similar to Scale bar.</summary>
        public static string Scale_Bar
        {
            get
            {
                return GetString("Scale_Bar");
            }
        }

        /// <summary>Looks up a localized string similar to Scan instruction.</summary>
        public static string Scan_Instruction
        {
            get
            {
                return GetString("Scan_Instruction");
            }
        }

        /// <summary>Looks up a localized string similar to Scans.</summary>
        public static string Scans
        {
            get
            {
                return GetString("Scans");
            }
        }

        /// <summary>Looks up a localized string similar to Secondary axis.</summary>
        public static string Secondary_Axis
        {
            get
            {
                return GetString("Secondary_Axis");
            }
        }

        /// <summary>Looks up a localized string similar to  Section #{0}.</summary>
        public static string Section
        {
            get
            {
                return GetString("Section");
            }
        }

        /// <summary>Looks up a localized string similar to Sections.</summary>
        public static string Sections
        {
            get
            {
                return GetString("Sections");
            }
        }

        /// <summary>Looks up a localized string similar to Set measurement target.</summary>
        public static string Set_Measurement_Target
        {
            get
            {
                return GetString("Set_Measurement_Target");
            }
        }

        /// <summary>Looks up a localized string similar to Shown.</summary>
        public static string Shown
        {
            get
            {
                return GetString("Shown");
            }
        }

        /// <summary>Looks up a localized string similar to Slot.</summary>
        public static string Slot
        {
            get
            {
                return GetString("Slot");
            }
        }

        /// <summary>Looks up a localized string similar to Slots.</summary>
        public static string Slots
        {
            get
            {
                return GetString("Slots");
            }
        }

        /// <summary>Looks up a localized string similar to Slot type.</summary>
        public static string Slot_Type
        {
            get
            {
                return GetString("Slot_Type");
            }
        }

        /// <summary>Looks up a localized string similar to Round.</summary>
        public static string SlotType_Round
        {
            get
            {
                return GetString("SlotType_Round");
            }
        }

        /// <summary>Looks up a localized string similar to Square.</summary>
        public static string SlotType_Square
        {
            get
            {
                return GetString("SlotType_Square");
            }
        }

        /// <summary>Looks up a localized string similar to Detailed.</summary>
        public static string Detailed
        {
            get
            {
                return GetString("Detailed");
            }
        }

        /// <summary>Looks up a localized string similar to Smart feature.</summary>
        public static string SmartFeature
        {
            get
            {
                return GetString("SmartFeature");
            }
        }

        /// <summary>Looks up a localized string similar to Sphere.</summary>
        public static string Sphere
        {
            get
            {
                return GetString("Sphere");
            }
        }

        /// <summary>Looks up a localized string similar to Straightness.</summary>
        public static string Straightness
        {
            get
            {
                return GetString("Straightness");
            }
        }

        /// <summary>Looks up a localized string similar to Surface.</summary>
        public static string Surface
        {
            get
            {
                return GetString("Surface");
            }
        }

        /// <summary>Looks up a localized string similar to Target.</summary>
        public static string Target
        {
            get
            {
                return GetString("Target");
            }
        }

        /// <summary>Looks up a localized string similar to Tertiary datums.</summary>
        public static string Tertiary_Datums
        {
            get
            {
                return GetString("Tertiary_Datums");
            }
        }

        /// <summary>Looks up a localized string similar to Thickness.</summary>
        public static string Thickness
        {
            get
            {
                return GetString("Thickness");
            }
        }

        /// <summary>Looks up a localized string similar to Timestamp.</summary>
        public static string Timestamp
        {
            get
            {
                return GetString("Timestamp");
            }
        }

        /// <summary>Looks up a localized string similar to Triggers.</summary>
        public static string Triggers
        {
            get
            {
                return GetString("Triggers");
            }
        }

        /// <summary>Looks up a localized string similar to Torus.</summary>
        public static string Torus
        {
            get
            {
                return GetString("Torus");
            }
        }

        /// <summary>Looks up a localized string similar to Unknown.</summary>
        public static string Unknown
        {
            get
            {
                return GetString("Unknown");
            }
        }

        /// <summary>Looks up a localized string similar to Vector group.</summary>
        public static string Vector_Group
        {
            get
            {
                return GetString("Vector_Group");
            }
        }

        /// <summary>Looks up a localized string similar to Vertex cloud.</summary>
        public static string Vertex_Cloud
        {
            get
            {
                return GetString("Vertex_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to View.</summary>
        public static string View
        {
            get
            {
                return GetString("View");
            }
        }

        /// <summary>Looks up a localized string similar to Voxel cloud.</summary>
        public static string Voxel_Cloud
        {
            get
            {
                return GetString("Voxel_Cloud");
            }
        }

        /// <summary>Looks up a localized string similar to Width.</summary>
        public static string Width
        {
            get
            {
                return GetString("Width");
            }
        }

        /// <summary>Looks up a localized string similar to World.</summary>
        public static string World
        {
            get
            {
                return GetString("World");
            }
        }

        /// <summary>Looks up a localized string similar to World frame.</summary>
        public static string World_Frame
        {
            get
            {
                return GetString("World_Frame");
            }
        }

        /// <summary>Looks up a localized string similar to No guide points set.</summary>
        public static string No_Guide_Points_Set
        {
            get
            {
                return GetString("No_Guide_Points_Set");
            }
        }

        /// <summary>Looks up a localized string similar to Input fixed or moving bundle is missing..</summary>
        public static string Input_fixed_or_moving_bundle_is_missing_
        {
            get
            {
                return GetString("Input_fixed_or_moving_bundle_is_missing_");
            }
        }

        /// <summary>Looks up a localized string similar to First pad.</summary>
        public static string First_Pad
        {
            get
            {
                return GetString("First_Pad");
            }
        }

        /// <summary>Looks up a localized string similar to Second pad.</summary>
        public static string Second_Pad
        {
            get
            {
                return GetString("Second_Pad");
            }
        }

        /// <summary>Looks up a localized string similar to Surface filter will have no effect because the number of guide points is not 4 distinct points.</summary>
        public static string Surface_Filter_Warning
        {
            get
            {
                return GetString("Surface_Filter_Warning");
            }
        }

        /// <summary>Looks up a localized string similar to Fixed.</summary>
        public static string Fixed
        {
            get
            {
                return GetString("Fixed");
            }
        }

        /// <summary>Looks up a localized string similar to Moving.</summary>
        public static string Moving
        {
            get
            {
                return GetString("Moving");
            }
        }

#endregion Property-style accessors for English strings in the original culture.

        /// <summary>Looks up a localized string similar to Cancelled.</summary>
        public static string Cancelled
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to (Chasing alignment).</summary>
        public static string ChasingAlignment
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to No input to create the cloud from. This is supposed to be impossible..</summary>
        public static string CloudFromMesh_NoInputMeshes
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Insufficient data.</summary>
        public static string Insufficient_Data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to &apos;Nominal&apos; data is invalid due to inaccurate position or radius (irregular triangulation set or empty mesh)..</summary>
        public static string InvalidRadius
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Actual vs Nominal size check failed. The selected tolerance zone is defined to be smaller than the Nominal dimension. .</summary>
        public static string Actual_vs_Nominal_Size_Check_Failed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Invalid inputs. Input Tolerance cannot be greater than the Nominal dimension for GD&amp;T Check.</summary>
        public static string Invalid_inputs
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Form and orientation checks are not meant for Composite Features and hence not allowed..</summary>
        public static string Form_and_Orientation_Checks_Not_Allowed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing Required Inputs or Missing Datum Feature, Unable to create default geometry. Ensure datum features are defined..</summary>
        public static string Missing_Required_Inputs
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Unable to find a single-point-reducible object to use..</summary>
        public static string MissingSinglePointReducibleObject
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Could not determine computation method..</summary>
        public static string Could_not_determine_computation_method
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Double-clouds require zero offsets.</summary>
        public static string CannotComputeWithNonzeroCloudOffsets
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to All cloud offsets must match..</summary>
        public static string AllCloudOffsetsMustMatch
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing nominal geometry..</summary>
        public static string Missing_nominal_geometry
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing cloud data. Please import a cloud..</summary>
        public static string Missing_cloud_data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing mesh data. Please import a mesh..</summary>
        public static string Missing_mesh_data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing cloud or mesh data. Please import a cloud or mesh..</summary>
        public static string Missing_Cloud_or_Mesh_Data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to A planar nominal is required..</summary>
        public static string Missing_planar_nominal
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single point (or point group)..</summary>
        public static string Missing_a_single_point
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single line..</summary>
        public static string Missing_a_single_line
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single circle..</summary>
        public static string Missing_a_single_circle
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Point to plane distance exceeds the probe radius..</summary>
        public static string Point_to_plane_distance_exceeds_probe_radius
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single plane..</summary>
        public static string Missing_a_single_plane
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single cylinder..</summary>
        public static string Missing_a_single_cylinder
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single sphere..</summary>
        public static string Missing_a_single_sphere
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Intersection not found!.</summary>
        public static string Intersection_not_found
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single cone..</summary>
        public static string Missing_a_single_cone
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 1 line and 1 cone..</summary>
        public static string Requires_1_line_and_1_cone
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to The geometry fit algorithm failed, likely due to insufficient outlier rejection cycles; increase the &apos;Outlier rejection&apos; parameter and re-run the check..</summary>
        public static string FitFailedAfterOutlierRejection
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to The geometry fit algorithm failed, likely due to insufficient points after surface filtering; re-measure the object with more points and re-run the check..</summary>
        public static string FitFailedAfterSurfaceFiltering
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to The geometry fit algorithm failed, try measuring more points and re-running. If the issue persists, please contact support..</summary>
        public static string GeometryFitFailed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 2 Cones..</summary>
        public static string Requires_2_Cones
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 2 planes..</summary>
        public static string Requires_2_planes
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 2 linear objects..</summary>
        public static string Requires_2_linear_objects
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires a linear object..</summary>
        public static string Requires_a_linear_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 2 lines..</summary>
        public static string Requires_2_lines
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a direction..</summary>
        public static string Missing_a_directional_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Compensated MAG.</summary>
        public static string CompensatedMag
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing a single object..</summary>
        public static string Missing_a_single_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to three plane constraint - received more than 3 plane inputs..</summary>
        public static string Too_many_planes_given
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to three plane constraint - missing 1-3 planes..</summary>
        public static string Missing_3_planes
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Nominal direction is required to have an extraction region for cylindric (cross-section) cloud extraction..</summary>
        public static string Nominal_direction_required_for_cylindric_extraction_region
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Inputs are not valid for intersection!.</summary>
        public static string Inputs_Not_Valid_For_Intersection
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Inputs are not valid reference!.</summary>
        public static string Reference_input_invalid
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Nothing to project to.</summary>
        public static string Nothing_to_project_to
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires a CAD or mesh to project points to..</summary>
        public static string Requires_CAD_or_mesh
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to No Degree of Freedoms unlocked.</summary>
        public static string NoDOFsUnlocked
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Unable to find matching points. Please select points on the same geometries..</summary>
        public static string Unable_to_find_matching_points
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Alignment failed. The computed fit error was larger than 7 mils. Please check your inputs and try again..</summary>
        public static string Fit_error_too_large
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Alignment failed. Inputs are not of the correct type..</summary>
        public static string Invalid_nominal_data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Failed to compute alignment..</summary>
        public static string Failed_to_compute_alignment
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Solver failed, out of memory.</summary>
        public static string Solver_failed_out_of_memory
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing features!.</summary>
        public static string Missing_features
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing actual frame!.</summary>
        public static string Missing_actual_frame
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Select one or more instruments to visualize and edit.</summary>
        public static string Missing_instruments
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cloud data can only be refreshed at most 4 times per second, data updates will be slower..</summary>
        public static string UpdateRateTooHighMessage
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Requires 3 points with matching names..</summary>
        public static string Requires_3_points_with_matching_names
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to All point group inputs must be *Measured*.</summary>
        public static string Point_Group_Inputs_Must_Be_Measured
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Nominal-fit requires 3 points with matching names..</summary>
        public static string Nominal_fit_requires_3_points_with_matching_names
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Failed to compute nominal alignment..</summary>
        public static string Failed_to_compute_nominal_alignment
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Thickness measurement is not possible with the given data!.</summary>
        public static string Thickness_measurement_not_possible_with_the_given_data
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Secondary axis not allowed for selected method.</summary>
        public static string Secondary_axis_not_allowed_for_selected_method
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing valid primary axis object. Please select an appropriate primary axis object according to selected method..</summary>
        public static string Missing_valid_primary_axis_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing valid secondary axis object. Please select an appropriate secondary axis according to selected method..</summary>
        public static string Missing_valid_secondary_axis_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing valid origin object. Please select an appropriate origin according to the selected frame definition method..</summary>
        public static string Missing_valid_origin_object
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing required inputs to compute actual frame..</summary>
        public static string Missing_data_to_define_actual_frame
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Invalid frame definition.</summary>
        public static string Invalid_frame_definition
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Algorithm failed to produce results. Try changing the parameters or selecting more points..</summary>
        public static string Mesh_algorithm_failed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to License does not include cloud operations.</summary>
        public static string License_does_not_include_cloud_operations
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Supports only features or only geometries.</summary>
        public static string Supports_only_features_or_only_geometries
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Linear dimensions require two inputs: two geometries or two features..</summary>
        public static string Linear_dimensions_require_two_inputs
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to A geometry needs nominal or actual!.</summary>
        public static string A_geometry_needs_nominal_or_actual
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Angle dimensions require two or more inputs..</summary>
        public static string Angle_dimensions_require_two_or_more_inputs
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cannot calculate pattern center.</summary>
        public static string Cannot_Calculate_Pattern_Center
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Computation Failed. Unable to calculate dimension. Cannot find closest/farthest points..</summary>
        public static string FailedToComputeDimension
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Need a single Locator Point.</summary>
        public static string NeedExactlyOneLocatorPoint
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing CAD model. Please create or import a CAD model..</summary>
        public static string Missing_CAD_Model
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Failed to project points to selected geometry..</summary>
        public static string Point_Projection_Failed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cut plane does not intersect with CAD model!.</summary>
        public static string CutPlaneDoesntIntersectCAD
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Failed to compute Nominal Edge Point. Please check your inputs and try again..</summary>
        public static string Failed_To_Compute_Nominal_Edge_Point
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Unable to calculate edge point. There is not enough points to form a ramp!.</summary>
        public static string Scanned_Edge_Point_Calculation_Failed
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cannot calculate fit using ordered point comparison.</summary>
        public static string CannotCalculateFitUsingOrderedPointComparison
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Locked objects cannot be moved!.</summary>
        public static string Locked_objects_cannot_be_moved_
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Invalid cut plane. One or both of the cloud inputs do not intersect this cut plane..</summary>
        public static string InvalidCutPlane
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Second pad not inline with first pad..</summary>
        public static string Second_Pad_Not_Inline
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Missing required inputs to define caliper direction..</summary>
        public static string No_Caliper_direction
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cannot delete object with other nominal geometries that are usable as a locked datum..</summary>
        public static string CantDeleteObjectLocked
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cannot delete a computed output..</summary>
        public static string CantDeleteComputedOutput
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Cannot determine target, re-run check..</summary>
        public static string CantDeleteNoBoundaries
        {
            get
            {
                return GetKey();
            }
        }

        /// <summary>Looks up a localized string similar to Angularity.</summary>
        public static string Angularity
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Missing nominal geometry. Please import or create a CAD model, mesh or nominal geometry to run this GD&amp;T check..</summary>
        public static string check_has_no_nominal
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Computed nominal has no geometry. Please run this check while importing a CAD model or create a new computed nominal with valid geometry to run this GD&amp;T check..</summary>
        public static string check_nominal_has_no_geom
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Missing nominal geometry and unable to create Computed Nominal, no inputs available to create a default geometry. Please import or create a CAD model, mesh or nominal geometry to run this GD&amp;T check..</summary>
        public static string check_has_no_nominal_and_unable_to_create_default_geom
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Circular runout.</summary>
        public static string Circular_Runout
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Composite line profile.</summary>
        public static string Composite_Line_Profile
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Composite surface profile.</summary>
        public static string Composite_Surface_Profile
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Composite true position.</summary>
        public static string Composite_True_Position
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Concentricity.</summary>
        public static string Concentricity
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Missing nominal geometry to define datum location, a datum is an object that doesn&apos;t have any constraints and has been selected as a &apos;Datum&apos;. Please import a CAD with inputs with valid nominal geometry and run this GD&amp;T check..</summary>
        public static string datum_has_no_nominal
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Computed nominal has no geometry to define datum location, a datum is an object that doesn&apos;t have any constraints and has been selected as a &apos;Datum&apos;. Please import an input with valid nominal geometry or create a new computed nominal with valid geometry to run this GD&amp;T check..</summary>
        public static string datum_nominal_has_no_geom
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Missing nominal geometry and unable to create Computed Nominal, no inputs available to create a default geometry. To define the datum location, a datum is an object that doesn&apos;t have any constraints and has been selected as a &apos;Datum&apos;, please import a CAD with inputs with valid nominal geometry and run this GD&amp;T check..</summary>
        public static string datum_has_no_nominal_and_unable_to_create_default_geom
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Fail.</summary>
        public static string Fail
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to No measurements.</summary>
        public static string Feature_has_no_measurements
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Line profile.</summary>
        public static string Line_Profile
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to One or more of the dependent features is invalid. Please select or measure a new set of dependent features..</summary>
        public static string OneOrMoreDependentFeaturesIsInvalid
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Parallelism.</summary>
        public static string Parallelism
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Perpendicularity.</summary>
        public static string Perpendicularity
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Surface profile.</summary>
        public static string Surface_Profile
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Symmetry.</summary>
        public static string Symmetry
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Total runout.</summary>
        public static string Total_Runout
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to True position.</summary>
        public static string True_Position
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Looks up a localized string similar to Unable to setup feature. Ensure valid inputs are provided and re-run check..</summary>
        public static string unable_to_setup_feature
        {
            get
            {
                return GetString();
            }
        }

        /// <summary>Returns the resource key itself, untranslated.</summary>
        private static string GetKey([CallerMemberName] string key = null)
        {
            return key;
        }

        /// <summary>Looks up the translated text for the given resource key.</summary>
        private static string GetString([CallerMemberName] string key = null)
        {
            return ProviderStubHub.Translator.GetString(key);
        }
    }
}
