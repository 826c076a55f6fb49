/*
 * Builds the grouped table of editable application settings, finds the object that owns each
 * setting, and saves an edited object's profile. LoadEditableSettings returns a map from group
 * name to a map from display label to value. Most values come from GetProperty. GetProperty asks
 * GetSettingInstance for the owning object, chosen by category and sometimes by member name, and
 * then calls GetPropOrField on that object. The two tolerance groups instead read their values
 * straight off the ApplicationSettings default tolerances. SaveSettingsValue takes a settings
 * object and saves the profile whose type it matches.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace BrasaVel.Actions
{
    /// <summary>
    /// The class holds no state of its own. Each call reads the profile Instance objects and the
    /// facade passed in at that moment.
    /// </summary>
    public static class ApplicationSettingsHolder
    {
        /// <summary>
        /// Every value is fetched once, when the dictionaries are built. The outer key is the group
        /// name and the inner key is the label. The category passed to GetProperty does not have to
        /// equal the group name, because it only picks the owning object in GetSettingInstance. For
        /// example, most Cloud Settings entries pass "Measurement", and General passes an empty
        /// category. Collection initializers call Add, so repeating a group name, or a label within
        /// one group, throws ArgumentException when this runs.
        /// </summary>
        public static Dictionary<string, Dictionary<string, object>> LoadEditableSettings(IFacade facade)
        {
            // Routing by category: Interface goes to CultureSettings. Units goes to the display
            // formatter, except QuantizeToNearest. CAD goes to ApplicationSettings, except
            // MatchFaceDirectionForProjection, which goes to facade.Settings. GD&T goes to
            // GDTSettings. Every other category used here falls to ApplicationSettings. The
            // Default Tolerances and General Tolerances groups store whatever the
            // DefaultTolerances properties return, not a GetPropOrField result.
            return new Dictionary<string, Dictionary<string, object>>()
            {
                {"General", new Dictionary<string, object>()
                    {
                        {"Enable Undo", GetProperty(facade, string.Empty, "TrackChanges")}

                    }
                },
                {"Interface", new Dictionary<string, object>()
                    {
                        {"Decimal Separator", GetProperty(facade, "Interface", "DecimalSeparator")},
                        {"List Separator", GetProperty(facade, "Interface", "ListSeparator")},
                        {"Digit Grouping Separator", GetProperty(facade, "Interface", "DigitGroupingSeparator")},
                        {"Date Format", GetProperty(facade, "Interface", "DefaultDateFormat")}
                    }
                 },
                {"Selection", new Dictionary<string, object>()
                    {
                        {"Enable Filter Cloud Point Selection Based On View Display", GetProperty(facade, "Selection", "FilterSelectionBasedOnViewDirection")},
                        {"Selection Angle Tolerance Threshold", GetProperty(facade, "Selection", "SelectionAngleFilterThreshold")}
                    }
                },
                {"Notifications", new Dictionary<string, object>()
                    { 
                    {"Enable Warning Notifications", GetProperty(facade, "Notifications", "EnableToastWarning")},
                    {"Enable Status Notifications", GetProperty(facade, "Notifications", "EnableToastStatus")},
                    {"Enable Notifications", GetProperty(facade, "Notifications", "EnableToastNotification")}
                    }
                },
                {"Graphics", new Dictionary<string, object>()
                    { 
                    {"Graphics Effects", GetProperty(facade, "Graphics", "GraphicsEffects" )},
                    {"Default Dimension Label Size", GetProperty(facade, "Graphics", "DimensionLabelTextSize" )},
                    {"Default Plane Scale Size", GetProperty(facade, "Graphics", "PlaneDisplaySize" )},
                    {"Default Frame Size", GetProperty(facade, "Graphics", "FrameDisplaySize" )},
                    {"Default Point Label Size", GetProperty(facade, "Graphics", "PointLabelTextSize" )},
                    {"Default Callout Size", GetProperty(facade, "Graphics", "CalloutTextSize" )},
                    {"Cloud Point Size Multiplier", GetProperty(facade, "Graphics", "CloudPointSizeMultiplier" )},
                    {"Callout Auto-Arrange Mode", GetProperty(facade, "Graphics", "CalloutAutoArrangeMode" )},
                    {"Draw Callout Translucent", GetProperty(facade, "Graphics", "TranslucentCallouts" )},
                    }
                },
                {"CAD", new Dictionary<string, object>()
                    { 
                        {"Extraction Max Tolerance", GetProperty(facade, "CAD", "GeomExtractMaxTol")},
                        {"Match Face Direction For Projection", GetProperty(facade, "CAD", "MatchFaceDirectionForProjection")},
                        {"Enable Point and Frame Extraction", GetProperty(facade, "CAD", "EnablePointAndFrameExtract")},
                        {"Enable Sewing", GetProperty(facade, "CAD", "EnableSewing")},
                        {"Sewing Tolerance", GetProperty(facade, "CAD", "SewingTolerance")},
                        {"Enable Import Construction and References", GetProperty(facade, "CAD", "EnableImportConstructionAndReferences")},
                        {"Show PMI", GetProperty(facade, "CAD", "ShowPmi")},
                        {"Preserve CAD Hierarchy", GetProperty(facade, "CAD", "PreserveCadHierarchy")},
                        {"Remove Invalid CAD Geometry", GetProperty(facade, "CAD", "RemoveInvalidCADGeometry")}
                    }
                },
                {"Units", new Dictionary<string, object>()
                    {
                        {"Length Display Units", GetProperty(facade, "Units", "LengthUnits")},
                        {"Length Units Precision", GetProperty(facade, "Units", "LengthDecimalsDisplayed")},
                        {"Angle Display Units", GetProperty(facade, "Units", "AngleUnits")},
                        {"Angle Units Precision", GetProperty(facade, "Units", "AngleDecimalsDisplayed")},
                        {"Temperature Display Units", GetProperty(facade, "Units", "TemperatureUnits")},
                        {"Temperature Units Precision", GetProperty(facade, "Units", "TemperatureDecimalsDisplayed")},
                        {"Pressure Display Units", GetProperty(facade, "Units", "PressureUnits")},
                        {"Pressure Units Precision", GetProperty(facade, "Units", "PressureDecimalsDisplayed")},
                        {"Scale Decimals Precision", GetProperty(facade, "Units", "ScaleDecimalsDisplayed")},
                        {"Unitless Decimals Precision", GetProperty(facade, "Units", "UnitlessDecimalsDisplayed")},
                        {"Round Values Mode", GetProperty(facade, "Units", "RoundingMode")},
                        {"Nominal Features from Measured Rounding Units", GetProperty(facade, "Units", "QuantizeToNearest")}
                        }
                },
                {"Measurement", new Dictionary<string, object>()
                    {
                        {"Play Measurement Sounds", GetProperty(facade, "Measurement", "PlayInstrumentSounds")},
                        {"Auto-Extract Nominals When Possible", GetProperty(facade, "Measurement", "AutoExtractNominalGeometryForMeasuredFeatures")},
                        {"Automatic Feature Jump Tolerance", GetProperty(facade, "Measurement", "AutoFeatureJumpTolerance")},
                        {"Delete Filter Geometries when Remeasuring", GetProperty(facade, "Measurement", "DeleteFilterGeometriesOnRemeasure")},
                        {"RMS Warning Tolerance", GetProperty(facade, "Measurement", "MeasurementRmsWarningTolerance")},
                        {"RMS Rejection Tolerance", GetProperty(facade, "Measurement", "MeasurementRmsRejectionTolerance")},
                        {"Show RMS", GetProperty(facade, "Measurement", "ShowRMS")},
                        {"RMS Mode", GetProperty(facade, "Measurement", "CurrentSamplingRmsMode")},
                        {"Reject Measurements when RMS Out of Tolerance", GetProperty(facade, "Measurement", "RejectMeasurementIfOutsideRmsTolerance")},
                        {"Reject Measurements when Features Are Invalid", GetProperty(facade, "Measurement", "RejectMeasurementWhenFeatureIsInvalid")}
                    }
                },
                {"Measurement Point Counts", new Dictionary<string, object>()
                    {
                        {"Enable Line Point Limit", GetProperty(facade, "Measurement Point Counts", "LineCountLimitEnabled")},
                        {"Line Point Limit Count", GetProperty(facade, "Measurement Point Counts", "LineCountLimit")},
                        {"Enable Plane Point Limit", GetProperty(facade, "Measurement Point Counts", "PlaneCountLimitEnabled")},
                        {"Plane Point Limit Count", GetProperty(facade, "Measurement Point Counts", "PlaneCountLimit")},
                        {"Enable Circle Point Limit", GetProperty(facade, "Measurement Point Counts", "CircleCountLimitEnabled")},
                        {"Circle Point Limit Count", GetProperty(facade, "Measurement Point Counts", "CircleCountLimit")},
                        {"Enable Slot Point Limit", GetProperty(facade, "Measurement Point Counts", "SlotCountLimitEnabled")},
                        {"Slot Point Limit Count", GetProperty(facade, "Measurement Point Counts", "SlotCountLimit")},
                        {"Enable Ellipse Point Limit", GetProperty(facade, "Measurement Point Counts", "EllipseCountLimitEnabled")},
                        {"Ellipse Point Limit Count", GetProperty(facade, "Measurement Point Counts", "EllipseCountLimit")},
                        {"Enable Cylinder Point Limit", GetProperty(facade, "Measurement Point Counts", "CylinderCountLimitEnabled")},
                        {"Cylinder Point Limit Count", GetProperty(facade, "Measurement Point Counts", "CylinderCountLimit")},
                        {"Enable Sphere Point Limit", GetProperty(facade, "Measurement Point Counts", "SphereCountLimitEnabled")},
                        {"Sphere Point Limit Count", GetProperty(facade, "Measurement Point Counts", "SphereCountLimit")},
                        {"Enable Cone Point Limit", GetProperty(facade, "Measurement Point Counts", "ConeCountLimitEnabled")},
                        {"Cone Point Limit Count", GetProperty(facade, "Measurement Point Counts", "ConeCountLimit")},
                        {"Enable Torus Point Limit", GetProperty(facade, "Measurement Point Counts", "TorusCountLimitEnabled")},
                        {"Torus Point Limit Count", GetProperty(facade, "Measurement Point Counts", "TorusCountLimit")},
                        {"Enable Paraboloid Point Limit", GetProperty(facade, "Measurement Point Counts", "ParaboloidCountLimitEnabled")},
                        {"Paraboloid Point Limit Count", GetProperty(facade, "Measurement Point Counts", "ParaboloidCountLimit")}
                    }
                },
                {"Cloud Settings", new Dictionary<string, object>()
                    {
                        {"Voxelize New Clouds", GetProperty(facade, "Measurement", "VoxelizeNewClouds")},
                        {"Default Voxel Size", GetProperty(facade, "Measurement", "NewCloudVoxelSize")},
                        {"Default Coloring Mode", GetProperty(facade, "Measurement", "DefaultCloudColoringMode")},
                        {"Preserve Raw Data On Save", GetProperty(facade, "Measurement", "PreserveRawDataOnSave")},
                        {"Filter Scanlines", GetProperty(facade, "Measurement", "FilterMeltaRio")},
                        {"Stripe Max Deviation", GetProperty(facade, "Measurement", "StripeMaxDeviation")},
                        {"Stripe Max Point Spacing", GetProperty(facade, "Measurement", "StripeMaxPointSpacing")},
                        {"Minimum Hole Size", GetProperty(facade, "Measurement", "StripeHoleSize")},
                        {"Max Acceptance Angle", GetProperty(facade, "Cloud Settings", "StripeAngleFilter")}
                    }
                },
                {"Default Tolerances", new Dictionary<string, object>()
                    {
                        {"Geometry Fit Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.FeatureFit },
                        {"Form Fit Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.FormAndPosition },
                        {"Alignment Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.Alignment },
                        {"Drift Check Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.DriftCheck },
                        {"AutoMeasure Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.AutoMeasure },
                    }
                 },
                 {"General Tolerances", new Dictionary<string, object>()
                    {
                        {"Linear Tolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.LinearDimensions.UserDefinedTolerance },
                        {"AngularTolerance", OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.AngularDimensions.UserDefinedTolerance },
                    }
                 },
                 {"GD&T", new Dictionary<string, object>()
                    {
                        {"Create Checks from Imported CAD", GetProperty(facade, "GD&T", "EnableGDTExtract") },
                        {"GD&T Evaluation Method", GetProperty(facade, "GD&T", "GDTEvaluationMethod") },

                    }
                 },
                {"Reporting", new Dictionary<string, object>()
                    { 
                        {"Detail tables limit", GetProperty(facade, "Reporting", "MaxRowsPerTable")},
                    }
                },
            };
        }


        /// <summary>
        /// Resolves the owning object for the setting and returns GetPropOrField for propertyName
        /// on it. The settings table stores the returned IPropFieldEx as the value.
        /// </summary>
        public static IPropFieldEx GetProperty(IFacade facade, string category, string propertyName)
        {
            var settingsInstance = GetSettingInstance(facade, category, propertyName);
            // This branch runs when category is Default Tolerances or General Tolerances, because
            // GetSettingInstance returns the DefaultTolerances object for both. A single tolerance
            // is picked from that object before the member is looked up.
            if(settingsInstance is IDefaultTolerances allSettings)
            {
                ToleranceType type;
                // The parse result is not checked. If propertyName is not a ToleranceType name,
                // type keeps the enum's default value and that tolerance is used. The same string
                // then serves as the member name read from the chosen tolerance.
                System.Enum.TryParse(propertyName, out type);
                return allSettings.GetTolerance(type).GetPropOrField(propertyName);
            }
            // Every other category reads the member directly from the object that
            // GetSettingInstance returned.
            return settingsInstance.GetPropOrField(propertyName);
            
        }

        /// <summary>
        /// Maps a category, and in two cases the member name, to the object that owns the setting.
        /// The string comparisons are ordinal and case-sensitive, so "units" or "cad" falls to the
        /// default branch.
        /// </summary>
        public static object GetSettingInstance(IFacade facade, string category, string propertyName)
        {
            switch (category)
            {
                case "Interface":
                    return OverwriteSettingsProfile<CultureSettings>.Instance;
                case "Units":
                    // Both the member name and the display label are accepted. A caller passing
                    // either form gets ApplicationSettings for this one Units setting.
                    if( propertyName.Equals("Nominal Features from Measured Rounding Units") || propertyName.Equals("QuantizeToNearest"))
                    {
                        return OverwriteSettingsProfile<ApplicationSettings>.Instance;
                    }
                    // Every other Units member is read from the display formatter of the current
                    // building's converter. This branch therefore dereferences facade, Building
                    // and Converter.
                    return facade.Building.Converter.DisplayFormatter;
                case "GD&T":
                    return OverwriteSettingsProfile<GDTSettings>.Instance;
                // Both tolerance groups share one object, so GetProperty treats them alike through
                // the ToleranceType lookup.
                case "Default Tolerances":
                case "General Tolerances":
                    return  OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances;
                case "CAD":
                    // As with Units, either the member name or the display label selects
                    // facade.Settings instead of the ApplicationSettings profile.
                    if (propertyName.Equals("MatchFaceDirectionForProjection") || propertyName.Equals("Match Face Direction For Projection"))
                        return facade.Settings;
                    return  OverwriteSettingsProfile<ApplicationSettings>.Instance;
                // The empty category used for General lands here, along with every unlisted
                // category: Selection, Notifications, Graphics, Measurement, Measurement Point
                // Counts, Cloud Settings and Reporting.
                default:
                    return  OverwriteSettingsProfile<ApplicationSettings>.Instance;
            }
        }

        /// <summary>
        /// Saves the profile that matches the runtime type of settingsInstance. The three checks
        /// are separate ifs, so an object of several of these types saves each matching profile. An
        /// object of none of them, or null, triggers no save.
        /// </summary>
        public static void SaveSettingsValue(object settingsInstance)
        {
            if (settingsInstance is ApplicationSettings)
            {
                OverwriteSettingsProfile<ApplicationSettings>.Save();
            }
            if (settingsInstance is CultureSettings)
            {
                OverwriteSettingsProfile<CultureSettings>.Save();
            }
            if(settingsInstance is GDTSettings)
            {
                OverwriteSettingsProfile<GDTSettings>.Save();
            }
        }
    }
}
