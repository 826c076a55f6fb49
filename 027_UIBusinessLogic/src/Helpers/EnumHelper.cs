/*
 * Turns enum values from settings, geometry, instrument, import, tolerance and dialog code into
 * display strings. Each GetLocalizationKey overload, plus GetLocalizationKeyOrientation and
 * GetCADImportError, is an extension method that switches on one enum. It returns a property of a
 * static string class, a fixed literal, or a concatenation or format of the two. The mappers share
 * no state and never call one another, so any of them can be called alone and in any order. Every
 * mapper except the target-type one returns an empty string for a value that has no case; the
 * target-type one returns the enum's own name instead. GetAttribute separately reads a custom
 * attribute off an enum member by reflection.
 */
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Core.Tolerance;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Instruments;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Resources;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.DynamicFields;
using UI.BusinessLogic.DisplayProperties;
using UI.Data.Data;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Reports;
using UI.Interfaces.Settings;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Settings;
using UI.Settings.SettingsModels;
using GARSALIA.Data.Metrology.Constructions;
using PropertyStrings = UI.Localization.PropertyStrings;
using PresetView = GARSALIA.Graphics.PresetView;
using PhysicalToys = UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using PlayToys = UI.BusinessLogic.ViewModels.Toys.PlayToys;
using MetrologyBuilding_Toys = GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;

namespace UI.BusinessLogic.Helpers
{
    /// <summary>
    /// Static class so that every mapper can be an extension method: callers write
    /// value.GetLocalizationKey() and the compiler picks the overload from the argument's declared
    /// enum type. Several enums share simple names with types elsewhere, and the using aliases such
    /// as PresetView, PhysicalToys, PlayToys and MetrologyBuilding_Toys settle which type each
    /// signature refers to. A member added to any mapped enum gets the fallback result until a
    /// matching case is written here.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>The first attribute of the given type on the member for the value, or null.</summary>
        public static TAttribute GetAttribute<TAttribute, TEnum>(TEnum value)
            where TAttribute : Attribute
            where TEnum : Enum
        {
            // For a single defined value, value.ToString() gives the member's name, so GetField
            // finds the public static field that the compiler emits for that enum member. A value
            // that matches no single member renders as a number or, for a Flags enum, as a
            // comma-separated list. Neither form matches a field name, so GetField returns null
            // and the method returns null rather than throwing.
            var member = typeof(TEnum).GetField(value.ToString());
            // Attribute.GetCustomAttribute returns null when the field has no attribute of the
            // requested type, and the cast keeps that null. When the field carries more than one
            // such attribute, it throws AmbiguousMatchException instead of choosing one.
            // Attributes read through this helper should therefore appear at most once per member.
            return member == null ? null : (TAttribute)Attribute.GetCustomAttribute(member, typeof(TAttribute));
        }

        /// <summary>
        /// Gets the localized string of the PageOrientation
        /// </summary>
        /// <param name="pageOrientation"></param>
        /// <returns></returns>
        public static string GetLocalizationKeyOrientation(this PageOrientation pageOrientation)
        {
            // Landscape reads its label from PropertyStrings while Portrait reads from Strings, so
            // the two come from different string classes. Any other value, including one cast from
            // an undefined number, falls to the default and yields an empty string that callers
            // can test with string.IsNullOrEmpty.
            switch (pageOrientation)
            {
                case PageOrientation.Landscape:
                    return PropertyStrings.LandscapePageOrientation;

                case PageOrientation.Portrait:
                    return Strings.PortraitPageOrientation;

                default:
                    return string.Empty;
            }
        }
        public static string GetLocalizationKey(this Slot.TypeOfSlot slotType)
        {
            // Round and Square are the only slot shapes given a label, both from BuildingStrings.
            // Any other TypeOfSlot value, including a shape added to the enum later, returns an
            // empty string until a case is written for it.
            switch (slotType)
            {
                case Slot.TypeOfSlot.Round:
                    return BuildingStrings.SlotType_Round;

                case Slot.TypeOfSlot.Square:
                    return BuildingStrings.SlotType_Square;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this MeshHoleFillMethod val)
        {
            // FillMany and FillSome come from BuildingStrings, but FillNone uses the general
            // Strings.None entry. That same entry labels "none" choices in several other mappers
            // here, including the GDT zone, planar mode, radial Ignore offset, comparison output,
            // thousands separator, Group.None and Criteria.None, so changing it changes all of
            // them.
            switch (val)
            {
                case MeshHoleFillMethod.FillMany:
                    return BuildingStrings.FillMany;

                case MeshHoleFillMethod.FillSome:
                    return BuildingStrings.FillSome;

                case MeshHoleFillMethod.FillNone:
                    return Strings.None;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CloudColoringMode mode)
        {
            // The labels do not follow the member names one to one: ObjectColor is shown with the
            // CloudColor string and WorkingColorizer with Strings.Colorizer. Intensity and Quality
            // use the same PropertyStrings entries that the import-field mapper uses for the
            // intensity and quality columns.
            switch (mode)
            {
                case CloudColoringMode.ObjectColor:
                    return PropertyStrings.CloudColor;

                case CloudColoringMode.Intensity:
                    return PropertyStrings.Intensity;

                case CloudColoringMode.Quality:
                    return PropertyStrings.Quality;

                case CloudColoringMode.WorkingColorizer:
                    return Strings.Colorizer;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this PhysicalToys.CloudViewModel.BoundaryRenderMode mode)
        {
            // The enum is nested in the cloud view model, reached through the PhysicalToys alias.
            // Hide, Show and Only each map to the Strings entry of the same name, and any other
            // value gives an empty string.
            switch (mode)
            {
                case PhysicalToys.CloudViewModel.BoundaryRenderMode.Hide:
                    return Strings.Hide;
                case PhysicalToys.CloudViewModel.BoundaryRenderMode.Show:
                    return Strings.Show;
                case PhysicalToys.CloudViewModel.BoundaryRenderMode.Only:
                    return Strings.Only;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CalloutExpansionState expansionState)
        {
            // Only two expansion states have a label. Normal is shown with the Normal_aka_Regular
            // entry rather than one named after the member, and Collapsed uses
            // PropertyStrings.Collapsed.
            switch (expansionState)
            {
                case CalloutExpansionState.Collapsed:
                    return PropertyStrings.Collapsed;

                case CalloutExpansionState.Normal:
                    return PropertyStrings.Normal_aka_Regular;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this VectorGraphicType graphicType)
        {
            // Line reuses BuildingStrings.Line, the same entry that labels ImportType.Lines and
            // AnnotationType.Line, so editing that resource changes all three labels at once.
            // Spike has its own PropertyStrings entry.
            switch (graphicType)

            {
                case VectorGraphicType.Line:
                    return BuildingStrings.Line;

                case VectorGraphicType.Spike:
                    return PropertyStrings.Spike;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this AdvancedPromptingTarget target)
        {
            // Feature, Nominal and Actual map to the Strings entries of the same names, the same
            // entries DynamicDataFieldGroup uses for its Feature, Nominal and Actual groups.
            switch (target)
            {
                case AdvancedPromptingTarget.Feature:
                    return Strings.Feature;

                case AdvancedPromptingTarget.Nominal:
                    return Strings.Nominal;

                case AdvancedPromptingTarget.Actual:
                    return Strings.Actual;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GeometryPlanarSettings.Mode mode)
        {
            // Auto and None come from the general Strings class, shared with many other mappers,
            // while ReverseOffset has its own PropertyStrings entry. A mode added later returns an
            // empty string.
            switch (mode)
            {
                case GeometryPlanarSettings.Mode.Auto:
                    return Strings.Auto;
                case GeometryPlanarSettings.Mode.ReverseOffset:
                    return PropertyStrings.Reverse_Offset;
                case GeometryPlanarSettings.Mode.None:
                    return Strings.None;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GeometryRadialSettings.OffsetMode offsetMode)
        {
            // Ignore has no string of its own and is shown with the general None entry, so in a
            // list it reads the same as the planar mode's None even though the member is named
            // differently. Inside and Outside are the same PropertyStrings entries that
            // DimensionPointPlacement uses.
            switch (offsetMode)
            {
                case GeometryRadialSettings.OffsetMode.Auto:
                    return Strings.Auto;
                case GeometryRadialSettings.OffsetMode.Inside:
                    return PropertyStrings.Inside;
                case GeometryRadialSettings.OffsetMode.Outside:
                    return PropertyStrings.Outside;
                case GeometryRadialSettings.OffsetMode.Ignore:
                    return Strings.None;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GeometryRadialSettings.SurfaceDirection surfaceDir)
        {
            // Auto shares the general Strings.Auto entry; Inward and Outward read PropertyStrings
            // entries of the same name. Values without a case give an empty string.
            switch (surfaceDir)
            {
                case GeometryRadialSettings.SurfaceDirection.Auto:
                    return Strings.Auto;
                case GeometryRadialSettings.SurfaceDirection.Inward:
                    return PropertyStrings.Inward;
                case GeometryRadialSettings.SurfaceDirection.Outward:
                    return PropertyStrings.Outward;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ComparisonSettings.OutputMode outputMode)
        {
            // Each of the four output modes maps to a general Strings entry. VectorGroup uses
            // Vector_Group, the same entry as Group.VectorGroup, and None uses the shared
            // Strings.None.
            switch (outputMode)
            {
                case ComparisonSettings.OutputMode.None:
                    return Strings.None;
                case ComparisonSettings.OutputMode.VectorGroup:
                    return Strings.Vector_Group;
                case ComparisonSettings.OutputMode.Cloud:
                    return Strings.Cloud;
                case ComparisonSettings.OutputMode.Mesh:
                    return Strings.Mesh;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ComparisonSettings.ProjectionMode projectionMode)
        {
            // This nested ComparisonSettings.ProjectionMode is a different type from the
            // unqualified ProjectionMode handled further down. Overload resolution picks between
            // them by the argument's declared type, so both can be written as
            // value.GetLocalizationKey().
            switch (projectionMode)
            {
                case ComparisonSettings.ProjectionMode.ProjectToReference:
                    return PropertyStrings.ProjectToReference;
                case ComparisonSettings.ProjectionMode.ProjectToActuals:
                    return PropertyStrings.ProjectToActuals;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GDTZoneType zoneType)
        {
            // Unlike most mappers here, this switch has no default branch. An unlisted value
            // leaves the switch and reaches the return after it, which gives the same empty result
            // as a default branch would.
            switch (zoneType)
            {
                case GDTZoneType.None:
                    return Strings.None;
                case GDTZoneType.Cylindrical:
                    return PropertyStrings.Cylindrical;
                case GDTZoneType.Spherical:
                    return PropertyStrings.Spherical;
                case GDTZoneType.Planar:
                    return PropertyStrings.Planar;
                case GDTZoneType.Surface:
                    return PropertyStrings.Surface;
            }

            // Reached by every value without a case, since each listed case returns from inside
            // the switch.
            return string.Empty;
        }

        /// <summary>
        /// Gets the localized key string of the passed in construction method
        /// </summary>
        /// <param name="constructionMethod"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this ConstructionMethod constructionMethod)
        {
            // Unknown returns a fixed literal rather than a property of a string class, so its
            // text does not change with the resources. PointFromSinglePoint and SinglePoint share
            // the Single_Point label. The two scan edge-point members append a literal code to a
            // looked-up edge name.
            switch (constructionMethod)
            {
                case ConstructionMethod.Unknown:
                    // A literal, not a string-class property, so this is the one
                    // ConstructionMethod label that stays the same whatever the resources hold.
                    return "Unknown";
                case ConstructionMethod.Auto:
                    return Strings.Auto;
                case ConstructionMethod.PointFromSinglePoint:
                    return PropertyStrings.Single_Point;
                case ConstructionMethod.LinePlaneIntersection:
                    return PropertyStrings.Line_to_Plane_Intersection;
                case ConstructionMethod.ThreePlaneIntersection:
                    return PropertyStrings.Three_Plane_Intersection;
                case ConstructionMethod.PointProjectedToLine:
                    return PropertyStrings.Point_Projected_to_Line;
                case ConstructionMethod.LineLineMutualPerpMidpoint:
                    return PropertyStrings.Line_to_Line__Mutual_Perpendicular_Midpoint;
                case ConstructionMethod.ObjectMidPoint:
                    return PropertyStrings.Object_Midpoint;
                case ConstructionMethod.PlanarLineLineIntersection:
                    return Strings.Planar_Line_to_Line_Intersection;
                case ConstructionMethod.FitToCloud:
                    return PropertyStrings.Fit_to_Cloud;
                case ConstructionMethod.FitToPoints:
                    return PropertyStrings.Fit_To_Points;
                // Same Single_Point entry as PointFromSinglePoint, and AcType.SinglePoint uses it
                // too, so these members show identical text and cannot be told apart by label
                // alone.
                case ConstructionMethod.SinglePoint:
                    return PropertyStrings.Single_Point;
                // ProbedEdgePoint is shown with the general Probed entry rather than one naming
                // edge points.
                case ConstructionMethod.ProbedEdgePoint:
                    return PropertyStrings.Probed;
                case ConstructionMethod.ExtractFromCloud:
                    return PropertyStrings.Extract_From_Cloud;
                case ConstructionMethod.ExtractFromMesh:
                    return PropertyStrings.Extract_From_Mesh;
                case ConstructionMethod.CylinderPlaneIntersection:
                    return PropertyStrings.Cylinder_Plane_Intersection;
                case ConstructionMethod.ConePlaneIntersection:
                    return PropertyStrings.Cone_Plane_Intersection;
                case ConstructionMethod.PlanePlaneIntersection:
                    return PropertyStrings.Plane_to_Plane_Intersection;
                case ConstructionMethod.LineProjectedToPlane:
                    return PropertyStrings.Line_Projected_to_Plane;
                case ConstructionMethod.MutualPerpendicular:
                    return Strings.Mutual_Perpendicular;
                case ConstructionMethod.BetweenPointAndLine:
                    return PropertyStrings.Between_Point_and_Line;
                case ConstructionMethod.BetweenPointAndIPlanar:
                    return PropertyStrings.Between_Point_And_Planar;
                case ConstructionMethod.FromObjectAxis:
                    return PropertyStrings.From_Object_Axis;
                case ConstructionMethod.LineLineBisector:
                    return PropertyStrings.Line_to_Line_Bisector;
                case ConstructionMethod.ParallelThroughPoint:
                    return PropertyStrings.Parallel_Through_Point;
                case ConstructionMethod.PlanePlaneBisector:
                    return PropertyStrings.Plane_to_Plane_Bisector;
                case ConstructionMethod.PointAndDirection:
                    return PropertyStrings.Point_and_Direction;
                case ConstructionMethod.OffsetPlane:
                    return PropertyStrings.Offset_Plane;
                case ConstructionMethod.FitToPointsAndClouds:
                    return PropertyStrings.FitToPointsAndClouds;
                case ConstructionMethod.ConeCylinderIntersection:
                    return PropertyStrings.Cone_Cylinder_Intersection;
                case ConstructionMethod.EndA:
                    return PropertyStrings.Object_End_A;
                case ConstructionMethod.EndB:
                    return PropertyStrings.Object_End_B;
                case ConstructionMethod.LineCircleIntersection:
                    return PropertyStrings.Line_Circle_Intersection;
                case ConstructionMethod.PlaneCircleIntersection:
                    return PropertyStrings.Plane_Circle_Intersection;
                // Built by concatenation: the HemmedEdge string, then a space and the literal code
                // BH in parentheses. Only the part before the parentheses comes from a string
                // class.
                case ConstructionMethod.ScanEdgePointBH:
                    return PropertyStrings.HemmedEdge + " (BH)";
                // Same pattern as the BH case: the TrimmedEdge string followed by a space and the
                // literal BK code in parentheses.
                case ConstructionMethod.ScanEdgePointBK:
                    return PropertyStrings.TrimmedEdge + " (BK)";
                case ConstructionMethod.ConeConeIntersection:
                    return PropertyStrings.Cone_Cone_Intersection;
                case ConstructionMethod.LineConeIntersection:
                    return PropertyStrings.Line_Cone_Intersection;
                case ConstructionMethod.LineCylinderIntersection:
                    return PropertyStrings.Line_Cylinder_Intersection;
                case ConstructionMethod.ProjectToReference:
                    return PropertyStrings.Project_to_Reference;
                case ConstructionMethod.OffsetAlongNormal:
                    return PropertyStrings.Offset_Along_Normal;
                case ConstructionMethod.PlaneSphereIntersection:
                    return PropertyStrings.Plane_Sphere_Intersection;
                case ConstructionMethod.AtRadiusOnCone:
                    return PropertyStrings.AtRadiusOnConeConstructionMethod;
                case ConstructionMethod.AtPointWithRadius:
                    return PropertyStrings.AtPointWithRadius;
                case ConstructionMethod.FromTangentLinesAtRadius:
                    return PropertyStrings.FromTangentLinesAtRadius;
                case ConstructionMethod.MeasuredGeometry:
                    return PropertyStrings.Measured_Geometry;
            }

            // Reached by every ConstructionMethod value without a case, giving an empty string;
            // every listed case returns from inside the switch.
            return string.Empty;
        }

        public static string GetLocalizationKey(this FrameWizardBehaviorSettings.FrameWizardMethod method)
        {
            // The labels are worded differently from the member names: FromAxes shows the
            // From_Features entry, FromObject shows From_Object, and AverageFrames shows
            // AverageOfFrames. Any other method returns an empty string.
            switch (method)
            {
                case FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes:
                    return PropertyStrings.From_Features;
                case FrameWizardBehaviorSettings.FrameWizardMethod.FromObject:
                    return PropertyStrings.From_Object;
                case FrameWizardBehaviorSettings.FrameWizardMethod.AverageFrames:
                    return PropertyStrings.AverageOfFrames;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this PointOffsetMode mode)
        {
            // PointOffsetOverride uses the general Strings.Override entry, the same one
            // ToleranceDefinedBy.User shows. PointOffset and ReversePointOffset each have their
            // own PropertyStrings entries.
            switch (mode)
            {
                case PointOffsetMode.PointOffsetOverride:
                    return Strings.Override;

                case PointOffsetMode.PointOffset:
                    return PropertyStrings.Point_Offset;

                case PointOffsetMode.ReversePointOffset:
                    return PropertyStrings.Reverse_Point_Offset;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this MeasurementMode modeType)
        {
            // Multiple is shown with the Multi_Pass entry. Manual shares Strings.Manual with
            // ScaleMethod.Manual, and any other measurement mode returns an empty string.
            switch (modeType)
            {
                case MeasurementMode.Manual:
                    return Strings.Manual;
                case MeasurementMode.Multiple:
                    return Strings.Multi_Pass;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ActivateOrDeactivateAlignmentOption playAlignmentOption)
        {
            // Activate and Deactivate come from Strings. The Deactivate entry is the same one
            // DialogButton.Deactivate shows.
            switch (playAlignmentOption)
            {
                case ActivateOrDeactivateAlignmentOption.Activate:
                    return Strings.Activate;
                case ActivateOrDeactivateAlignmentOption.Deactivate:
                    return Strings.Deactivate;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this FreezeOrThawOption playStateOption)
        {
            // No default branch here: a value other than Freeze or Thaw leaves the switch and
            // reaches the empty-string return after it.
            switch (playStateOption)
            {
                case FreezeOrThawOption.Freeze:
                    return Strings.Freeze;
                case FreezeOrThawOption.Thaw:
                    return Strings.Thaw;
            }
            return string.Empty;
        }

        public static string GetLocalizationKey(this ConnectOrDisconnectOption connectOption)
        {
            // Two-way mapping onto the Strings entries of the same names; any other value returns
            // an empty string.
            switch (connectOption)
            {
                case ConnectOrDisconnectOption.Connect:
                    return Strings.Connect;
                case ConnectOrDisconnectOption.Disconnect:
                    return Strings.Disconnect;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this OpenOrCloseOption playWatchOption)
        {
            // Open uses Strings.Open, the same entry as DialogButton.Open, and Close uses
            // Strings.Close. Other values give an empty string.
            switch (playWatchOption)
            {
                case OpenOrCloseOption.Open:
                    return Strings.Open;
                case OpenOrCloseOption.Close:
                    return Strings.Close;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this StartOrStopOption opt)
        {
            // Start comes from PropertyStrings, but Stop comes from XamlStrings, reached through
            // the Localization-qualified name, so the two labels of this pair live in different
            // string classes.
            switch (opt)
            {
                case StartOrStopOption.Start:
                    return PropertyStrings.Start;
                case StartOrStopOption.Stop:
                    return Localization.XamlStrings.Stop;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DrawingType drawingType)
        {
            // Each of the four drawing types maps to a Strings entry. TitlePage and PageTemplate
            // use Title_Page and Page_Template, and unlisted values give an empty string.
            switch (drawingType)
            {
                case DrawingType.Drawing:
                    return Strings.Drawing;

                case DrawingType.Figure:
                    return Strings.Figure;

                case DrawingType.TitlePage:
                    return Strings.Title_Page;

                case DrawingType.PageTemplate:
                    return Strings.Page_Template;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ColorizerStyleType styleType)
        {
            // The eight-color discrete style reads PropertyStrings, while the sixteen- and
            // thirty-two-color styles read Strings. Continuous is the same entry
            // PercentStopsColorStyle.Continuous uses. There is no default branch; unlisted styles
            // reach the empty return after the switch.
            switch (styleType)
            {
                case ColorizerStyleType.Continuous:
                    return PropertyStrings.Continuous;

                case ColorizerStyleType.TolerancedContinuous:
                    return PropertyStrings.Toleranced_Continuous;

                case ColorizerStyleType.TolerancedGoNoGo:
                    return PropertyStrings.Toleranced_Go_NoGo;

                case ColorizerStyleType.TolerancedGoNoGoWithWarning:
                    return PropertyStrings.Toleranced_Go_NoGo_WithWarning;

                case ColorizerStyleType.DiscreteEightColor:
                    return PropertyStrings.Discrete_8;

                case ColorizerStyleType.DiscreteSixteenColor:
                    return Strings.Discrete_16;
                case ColorizerStyleType.DiscreteThirtyTwoColor:
                    return Strings.Discrete_32;

                case ColorizerStyleType.Custom:
                    return Strings.Custom;
            }

            // Reached by any colorizer style without a case; every listed style returns from
            // inside the switch.
            return string.Empty;
        }

        public static string GetLocalizationKey(this BusinessLogic.DisplayProperties.DisplayPropertyTooltip tooltipType)
        {
            // Maps each tooltip identifier to its tooltip text. The case labels are written with
            // both the qualified and the short enum name; both name the parameter's enum, since
            // case labels must be constants of the switched type. The group comments inside the
            // switch only sort the cases and do not change which string is returned.
            switch (tooltipType)
            {
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.None:
                    // None returns the same empty string as the default branch, so a caller cannot
                    // tell "no tooltip" apart from an identifier that has no case yet.
                    return string.Empty;
                case DisplayPropertyTooltip.Thickness:
                    // The Thickness identifier is shown with the linear dimension thickness
                    // tooltip, not one named after thickness alone.
                    return TooltipStrings.LinearDimensionThicknessTooltip;
                case DisplayPropertyTooltip.ToyName:
                    return TooltipStrings.ToyNameTooltip;
                case DisplayPropertyTooltip.ToyColor:
                    return TooltipStrings.ToyColorTooltip;
                case DisplayPropertyTooltip.CADFeatureEdgeFilterDistance:
                    return TooltipStrings.CADFeatureEdgeFilterDistanceTooltip;
                case DisplayPropertyTooltip.CADCurveEdgeFilterDistance:
                    return TooltipStrings.CAD_Curve_Edge_Filter_Distance;
                case DisplayPropertyTooltip.CADFeatureSurfaceFilterDistance:
                    return TooltipStrings.CADFeatureSurfaceFilterDistanceTooltip;
                case DisplayPropertyTooltip.CADFeatureMaxPointCount:
                    return TooltipStrings.CADFeatureMaxPointCountTooltip;
                case DisplayPropertyTooltip.UseCADColorTooltip:
                    return TooltipStrings.UseCADColorTooltip;
                case DisplayPropertyTooltip.UseDefaultColorTooltip:
                    return TooltipStrings.UseDefaultColorTooltip;

                // Settings ViewModels
                case DisplayPropertyTooltip.AutomaticBackupIntervalTooltip:
                    // The identifier and the string have different names: the backup interval
                    // tooltip shows the AutoSaveIncrementTooltip entry.
                    return TooltipStrings.AutoSaveIncrementTooltip;
                case DisplayPropertyTooltip.AutoSaveLimitTooltip:
                    return TooltipStrings.AutoSaveLimitTooltip;
                case DisplayPropertyTooltip.DecimalSeparatorTooltip:
                    return TooltipStrings.DecimalSeparatorTooltip;
                case DisplayPropertyTooltip.EnableGuidanceTooltip:
                    return TooltipStrings.EnableGuidanceTooltip;
                case DisplayPropertyTooltip.DefineNewLocatorPointTooltip:
                    return TooltipStrings.DefineNewLocatorPointTooltip;
                case DisplayPropertyTooltip.NewCloudVoxelSizeTooltip:
                    return TooltipStrings.NewCloudVoxelSizeTooltip;
                case DisplayPropertyTooltip.PreserveRawDataOnSaveTooltip:
                    return TooltipStrings.PreserveRawDataOnSaveTooltip;
                case DisplayPropertyTooltip.DefaultCloudColoringModeTooltip:
                    return TooltipStrings.DefaultCloudColoringModeTooltip;
                case DisplayPropertyTooltip.VoxelSizeTooltip:
                    return TooltipStrings.VoxelSizeTooltip;
                case DisplayPropertyTooltip.DeleteRawDataTooltip:
                    return TooltipStrings.DeleteRawDataTooltip;
                case DisplayPropertyTooltip.ShowBoundaryPointsTooltip:
                    return TooltipStrings.ShowBoundaryPointsTooltip;
                case DisplayPropertyTooltip.CloudColoringModeTooltip:
                    return TooltipStrings.CloudColoringModeTooltip;
                case DisplayPropertyTooltip.ShowCloudDirectionsTooltip:
                    return TooltipStrings.ShowCloudDirectionsTooltip;
                case DisplayPropertyTooltip.FilterMeltaRio:
                    return TooltipStrings.FilterMeltaRioTooltip;
                case DisplayPropertyTooltip.StripeMaxDeviation:
                    return TooltipStrings.StripeMaxDeviationTooltip;
                case DisplayPropertyTooltip.StripeMaxPtSpacing:
                    return TooltipStrings.StripeMaxPtSpacingTooltip;
                case DisplayPropertyTooltip.MinimumStripeHoleSize:
                    return TooltipStrings.MinimumStripeHoleSizeTooltip;
                case DisplayPropertyTooltip.StripeFilterAngle:
                    return TooltipStrings.StripeFilterAngle;
                case DisplayPropertyTooltip.StripeConfigPreset:
                    return TooltipStrings.StripeConfigPreset;
                case DisplayPropertyTooltip.Voxelize:
                    return TooltipStrings.VoxelizeTooltip;
                case DisplayPropertyTooltip.FinalizeCloudTooltip:
                    return TooltipStrings.FinalizeCloudTooltip;
                case DisplayPropertyTooltip.OffloadScanPassesTooltip:
                    return TooltipStrings.OffloadScanPassesTooltip;

                // VectorSettings
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.ReverseDirectionsTooltip:
                    return TooltipStrings.ReverseDirectionsTooltip;
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.UseDirectSearchTooltip:
                    return TooltipStrings.UseDirectSearchTooltip;
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.SourcesTooltip:
                    return TooltipStrings.SourcesTooltip;
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.VectorLengthOffset:
                    return TooltipStrings.VectorLengthOffsetTooltip;
                case BusinessLogic.DisplayProperties.DisplayPropertyTooltip.VectorPositionOffset:
                    return TooltipStrings.VectorPositionOffsetTooltip;

                // Project settings graphics
                case DisplayPropertyTooltip.DefaultCreateQuickMeshTooltip:
                    // The quick-mesh creation identifier maps to the DefaultEnableQuickMeshToolTip
                    // entry, whose name differs from the identifier's.
                    return TooltipStrings.DefaultEnableQuickMeshToolTip;

                // Graphics settings ViewModel
                case DisplayPropertyTooltip.VectorLabelDensity:
                    return TooltipStrings.VectorLabelDensityTooltip;
                case DisplayPropertyTooltip.CreatePreviewMesh:
                    return TooltipStrings.CreatePreviewMeshTooltip;
                case DisplayPropertyTooltip.QuickMeshStitchOverlap:
                    return TooltipStrings.QuickMeshStitchOverlapTooltip;
                case DisplayPropertyTooltip.QuickMeshSamplingDensity:
                    return TooltipStrings.QuickMeshSamplingDensityTooltip;
                case DisplayPropertyTooltip.QuickMeshGridSize:
                    return TooltipStrings.QuickMeshGridSizeTooltip;
                case DisplayPropertyTooltip.QuickMeshRebuild:
                    return TooltipStrings.QuickMeshRebuildTooltip;
                case DisplayPropertyTooltip.QuickMeshFinalizeMode:
                    return TooltipStrings.QuickMeshFinalizeModeTooltip;
                case DisplayPropertyTooltip.QuickMeshFinalize:
                    return TooltipStrings.QuickMeshFinalizeTooltip;

                // Mesh Settings ViewModel 
                case DisplayPropertyTooltip.IgnoreEdgeProjections:
                    return TooltipStrings.IgnoreEdgeProjectionsTooltip;
                case DisplayPropertyTooltip.SettingProfilesEdgePointNoiseFilterTooltip:
                    return TooltipStrings.SettingProfilesEdgePointNoiseFilterTooltip;
                case DisplayPropertyTooltip.SettingsProfilesNoToleranceOnPointsTooltip:
                    return TooltipStrings.SettingsProfilesNoToleranceOnPointsTooltip;
                case DisplayPropertyTooltip.SettingsProfilesValidEdgeFilterTooltip:
                    return TooltipStrings.SettingsProfilesValidEdgeFilterTooltip;
                case DisplayPropertyTooltip.SettingsProfilesValidPointCountTooltip:
                    return TooltipStrings.SettingsProfilesValidPointCountTooltip;
                case DisplayPropertyTooltip.UseSettingInMeshGenerationTooltip:
                    return TooltipStrings.UseSettingInMeshGenerationTooltip;
                case DisplayPropertyTooltip.ExplosionDistanceTooltip:
                    return TooltipStrings.ExplosionDistanceTooltip;
                case DisplayPropertyTooltip.NoiseReductionThresholdTooltip:
                    return TooltipStrings.NoiseReductionThresholdTooltip;
                case DisplayPropertyTooltip.PointReductionRatioTooltip:
                    return TooltipStrings.PointReductionRatioTooltip;
                case DisplayPropertyTooltip.BorderExtensionDeviationTooltip:
                    return TooltipStrings.BorderExtensionDeviationTooltip;
                case DisplayPropertyTooltip.MaxTriangleSizeTooltip:
                    return TooltipStrings.MaxTriangleSizeTooltip;
                case DisplayPropertyTooltip.FillNonRegularHolesTooltip:
                    return TooltipStrings.FillNonRegularHolesTooltip;
                case DisplayPropertyTooltip.MaxHoleElongationRatioTooltip:
                    return TooltipStrings.MaxHoleElongationRatioTooltip;
                case DisplayPropertyTooltip.BorderMaxEdgeLengthTooltip:
                    return TooltipStrings.BorderMaxEdgeLengthTooltip;
                case DisplayPropertyTooltip.DistanceSelectionTooltip:
                    return TooltipStrings.DistanceSelectionTooltip;
                case DisplayPropertyTooltip.BorderSmoothingIntensityTooltip:
                    return TooltipStrings.BorderSmoothingIntensityTooltip;
                case DisplayPropertyTooltip.BorderMaxDeviationTooltip:
                    return TooltipStrings.BorderMaxDeviationTooltip;
                case DisplayPropertyTooltip.SmoothingIntensityTooltip:
                    return TooltipStrings.SmoothingIntensityTooltip;
                case DisplayPropertyTooltip.SmoothingMaxDeviationTooltip:
                    return TooltipStrings.SmoothingMaxDeviationTooltip;
                case DisplayPropertyTooltip.ReduceMaxDeviationTooltip:
                    return TooltipStrings.ReduceMaxDeviationTooltip;
                case DisplayPropertyTooltip.ReduceMaxEdgeLengthTooltip:
                    return TooltipStrings.ReduceMaxEdgeLengthTooltip;
                case DisplayPropertyTooltip.RefineMaxDeviationTooltip:
                    return TooltipStrings.RefineMaxDeviationTooltip;
                case DisplayPropertyTooltip.MinimalTriangleSizeTooltip:
                    return TooltipStrings.MinimalTriangleSizeTooltip;
                case DisplayPropertyTooltip.DistanceWrongPointTooltip:
                    return TooltipStrings.DistanceWrongPointTooltip;
                case DisplayPropertyTooltip.AverageEdgeLengthTooltip:
                    return TooltipStrings.AverageEdgeLengthTooltip;
                case DisplayPropertyTooltip.MeshSmallestHoldDiameterTooltip:
                    return TooltipStrings.MeshSmallestHoleDiameterTooltip;
                case DisplayPropertyTooltip.IgnoreScanDirectionTooltip:
                    return TooltipStrings.IgnoreScanDirectionTooltip;
                case DisplayPropertyTooltip.CaliperSearchLength:
                    // The one tooltip case that reads from PromptingStrings rather than
                    // TooltipStrings, so this text is shared with whatever prompting label uses
                    // that entry.
                    return PromptingStrings.CaliperSearchLength;
                case DisplayPropertyTooltip.MatchNominalDirectionTooltip:
                    return TooltipStrings.MatchNominalDirectionTooltip;
                case DisplayPropertyTooltip.SetFromDataTooltip:
                    return TooltipStrings.SetFromDataTooltip;
                case DisplayPropertyTooltip.CircleFromTangentLinesQuadrantTooltip:
                    return TooltipStrings.CircleFromTangentLinesQuadrantTooltip;
                case DisplayPropertyTooltip.MeshBorderImprovementTooltip:
                    return TooltipStrings.MeshBorderImprovementTooltip;
                case DisplayPropertyTooltip.MeshFillHolesEnabledTooltip:
                    return TooltipStrings.MeshFillHolesEnabledTooltip;
                case DisplayPropertyTooltip.MeshSmoothingDistanceFactorTooltip:
                    return TooltipStrings.MeshSmoothingDistanceFactorTooltip;
                case DisplayPropertyTooltip.CriticalWavelengthTooltip:
                    return TooltipStrings.Critical_Wavelength_Tooltip;
                case DisplayPropertyTooltip.SelectItemsForPerimeterTooltip:
                    return TooltipStrings.SelectItemsForPerimeterTooltip;
                case DisplayPropertyTooltip.SubtractivePerimeterTooltip:
                    return TooltipStrings.SubtractivePerimeterTooltip;
                case DisplayPropertyTooltip.ClosePerimeterTooltip:
                    return TooltipStrings.ClosePerimeterTooltip;
                case DisplayPropertyTooltip.AllowableRmsErrorTooltip:
                    return TooltipStrings.AllowableRmsErrorTooltip;
                case DisplayPropertyTooltip.OffsetHandlingMethodTooltip:
                    return TooltipStrings.OffsetHandlingMethodTooltip;
                case DisplayPropertyTooltip.ProbingDirectionTooltip:
                    return TooltipStrings.ProbingDirectionTooltip;
                case DisplayPropertyTooltip.ApproachDirectionTooltip:
                    return TooltipStrings.ApproachDirectionTooltip;
                case DisplayPropertyTooltip.TemperatureTooltip:
                    return TooltipStrings.TemperatureTooltip;
                case DisplayPropertyTooltip.PressureTooltip:
                    return TooltipStrings.PressureTooltip;
                case DisplayPropertyTooltip.HumidityTooltip:
                    return TooltipStrings.HumidityTooltip;
                case DisplayPropertyTooltip.MeasurementRmsTooltip:
                    return TooltipStrings.MeasurementRmsTooltip;
                case DisplayPropertyTooltip.TimestampTooltip:
                    return TooltipStrings.TimestampTooltip;
                case DisplayPropertyTooltip.LargeHudFontTooltip:
                    return TooltipStrings.LargeHudFontTooltip;
                case DisplayPropertyTooltip.SmallHudFontTooltip:
                    return TooltipStrings.SmallHudFontTooltip;
                case DisplayPropertyTooltip.RejectOutliersTooltip:
                    return TooltipStrings.RejectOutliersTooltip;
                case DisplayPropertyTooltip.OutlierSigmaTooltip:
                    return TooltipStrings.OutlierSigmaTooltip;
                case DisplayPropertyTooltip.RawScanPassPointCountTooltip:
                    return TooltipStrings.RawScanPassPointCountTooltip;
                case DisplayPropertyTooltip.ScanPassPointCountTooltip:
                    return TooltipStrings.ScanPassPointCountTooltip;
                case DisplayPropertyTooltip.IsSimulatedTooltip:
                    return TooltipStrings.IsSimulatedTooltip;
                case DisplayPropertyTooltip.FrozenTooltip:
                    return TooltipStrings.FrozenTooltip;
                case DisplayPropertyTooltip.ResetAdjustmentTransformTooltip:
                    return TooltipStrings.ResetAdjustmentTransformTooltip;
                case DisplayPropertyTooltip.InputPointCountTooltip:
                    return TooltipStrings.InputPointCountTooltip;
                case DisplayPropertyTooltip.PointCountTooltip:
                    return TooltipStrings.PointCountTooltip;
                case DisplayPropertyTooltip.DeleteNoiseTooltip:
                    return TooltipStrings.DeleteNoiseTooltip;
                case DisplayPropertyTooltip.PointSizeTooltip:
                    return TooltipStrings.PointSizeTooltip;
                case DisplayPropertyTooltip.PlanarOffsetTooltip:
                    return TooltipStrings.PlanarOffsetTooltip;
                case DisplayPropertyTooltip.RadialOffsetTooltip:
                    return TooltipStrings.RadialOffsetTooltip;
                case DisplayPropertyTooltip.FitScanPassesTooltip:
                    return TooltipStrings.FitScanPassesTooltip;
                case DisplayPropertyTooltip.HasDirectionsMetadataTooltip:
                    return TooltipStrings.HasDirectionsMetadataTooltip;
                case DisplayPropertyTooltip.HasScanlinesMetadataTooltip:
                    return TooltipStrings.HasScanlinesMetadataTooltip;
                case DisplayPropertyTooltip.HasIntensitiesMetadataTooltip:
                    return TooltipStrings.HasIntensitiesMetadataTooltip;
                case DisplayPropertyTooltip.HasQualitiesMetadataTooltip:
                    return TooltipStrings.HasQualitiesMetadataTooltip;
                case DisplayPropertyTooltip.HasBoundariesMetadataTooltip:
                    return TooltipStrings.HasBoundariesMetadataTooltip;
                case DisplayPropertyTooltip.IsProbedTooltip:
                    return TooltipStrings.IsProbedTooltip;
                case DisplayPropertyTooltip.ClippingPlaneOffsetTooltip:
                    return TooltipStrings.ClippingPlaneOffsetTooltip;
                case DisplayPropertyTooltip.RestoreOriginalDataTooltip:
                    return TooltipStrings.RestoreOriginalDataTooltip;

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Gets the localized key string of the passed in unit type
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="abbreviated"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this UnitOfLength.UnitType unitType, bool abbreviated = false)
        {
            // The abbreviated flag selects the short form and defaults to false, so callers that
            // omit it get the full name. For example, Millimeters with abbreviated true returns
            // Millimeters_Abbreviated, and with false returns Millimeters. The full names for
            // kilometers, picas, yards and miles come from entries named after the CAD settings
            // view model, the same ones the CADModelUnits mapper returns.
            switch (unitType)
            {
                case UnitOfLength.UnitType.Inches:
                    return abbreviated ? PropertyStrings.Inches_Abbreviated : PropertyStrings.Inches;

                case UnitOfLength.UnitType.Meters:
                    // The abbreviations for meters, feet and miles come from Strings, while most
                    // other abbreviations come from PropertyStrings, so the short forms are split
                    // across two string classes.
                    return abbreviated ? Strings.Meters_Abbreviated : PropertyStrings.Meters;

                case UnitOfLength.UnitType.Centimeters:
                    return abbreviated ? PropertyStrings.Centimeters_Abbreviated : PropertyStrings.Centimeters;

                case UnitOfLength.UnitType.Millimeters:
                    return abbreviated ? PropertyStrings.Millimeters_Abbreviated : PropertyStrings.Millimeters;

                case UnitOfLength.UnitType.Feet:
                    return abbreviated ? Strings.Feet_Abbreviated : Strings.Feet;

                case UnitOfLength.UnitType.Microns:
                    return abbreviated ? PropertyStrings.Microns_Abbreviated : PropertyStrings.Microns;

                case UnitOfLength.UnitType.Kilometers:
                    // The full name is the CAD settings Kilometers entry shared with
                    // CADModelUnits.Kilometer, while the abbreviation has its own PropertyStrings
                    // entry.
                    return abbreviated ? PropertyStrings.Kilometers_Abbreviated : PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Kilometers;

                case UnitOfLength.UnitType.Points:
                    return abbreviated ? PropertyStrings.Points_Abbreviated : Strings.Points;

                case UnitOfLength.UnitType.Picas:
                    return abbreviated ? PropertyStrings.Picas_Abbreviated : PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Picas;

                case UnitOfLength.UnitType.Yards:
                    return abbreviated ? PropertyStrings.Yards_Abbreviated : PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Yards;

                case UnitOfLength.UnitType.Miles:
                    return abbreviated ? Strings.Miles_Abbreviated : PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Miles;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CADModelUnits cadUnitType)
        {
            // The singular CAD unit members map to the same plural full-name strings as the
            // UnitOfLength mapper; for example, Foot and UnitOfLength Feet both show Strings.Feet.
            // This mapper has no Microns case and no abbreviated parameter.
            switch (cadUnitType)
            {
                case CADModelUnits.Inch:
                    return PropertyStrings.Inches;

                case CADModelUnits.Meter:
                    return PropertyStrings.Meters;

                case CADModelUnits.Centimeter:
                    return PropertyStrings.Centimeters;

                case CADModelUnits.Millimeter:
                    return PropertyStrings.Millimeters;

                case CADModelUnits.Foot:
                    return Strings.Feet;

                case CADModelUnits.Kilometer:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Kilometers;

                case CADModelUnits.Point:
                    return Strings.Points;

                case CADModelUnits.Pica:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Picas;

                case CADModelUnits.Yard:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Yards;

                case CADModelUnits.Mile:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Miles;

                case CADModelUnits.Unknown:
                    // Unknown returns the shared PropertyStrings.Unknown entry rather than an
                    // empty string, so an unknown CAD unit still shows text, unlike a value with
                    // no case.
                    return PropertyStrings.Unknown;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the localized key string of the passed in unit type of angle
        /// </summary>
        /// <param name="angleType"></param>
        /// <param name="abbreviated"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this UnitOfAngle.UnitType angleType, bool abbreviated = false)
        {
            // Same pattern as the length units: the abbreviated flag, false by default, picks the
            // short entry. Gons reads its full name from Strings, while the other full names come
            // from PropertyStrings.
            switch (angleType)
            {
                case UnitOfAngle.UnitType.Degrees:
                    return abbreviated ? PropertyStrings.Degrees_Abbreviated : PropertyStrings.Degrees;

                case UnitOfAngle.UnitType.Radians:
                    return abbreviated ? PropertyStrings.Radians_Abbreviated : PropertyStrings.Radians;

                case UnitOfAngle.UnitType.Gons:
                    return abbreviated ? PropertyStrings.Gons_Abbreviated : Strings.Gons;

                case UnitOfAngle.UnitType.Milliradians:
                    return abbreviated ? PropertyStrings.Milliradians_Abbreviated : PropertyStrings.Milliradians;

                case UnitOfAngle.UnitType.Arcseconds:
                    // The abbreviation for arcseconds is the PropertyStrings.arcsec entry, the
                    // only short form here whose name does not end in _Abbreviated.
                    return abbreviated ? PropertyStrings.arcsec : PropertyStrings.Arcseconds;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this UnitOfTemperature.UnitType tempType, bool abbreviated = false)
        {
            // Two temperature units, each with a full and an abbreviated PropertyStrings entry
            // chosen by the flag. Any other unit returns an empty string whatever the flag.
            switch (tempType)
            {
                case UnitOfTemperature.UnitType.Fahrenheit:
                    return abbreviated ? PropertyStrings.Fahrenheit_Abbreviated : PropertyStrings.Fahrenheit;

                case UnitOfTemperature.UnitType.Celsius:
                    return abbreviated ? PropertyStrings.Celsius_Abbreviated : PropertyStrings.Celsius;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this UnitOfPressure.UnitType pressureType, bool abbreviated = false)
        {
            // The abbreviated flag picks between paired entries. The inches-of-water abbreviation
            // comes from Strings while its full name comes from PropertyStrings.
            switch (pressureType)
            {
                case UnitOfPressure.UnitType.MmHg:
                    return abbreviated ? PropertyStrings.MillimetersofMercury_Abbreviated : PropertyStrings.MillimetersofMercury;

                case UnitOfPressure.UnitType.InH2o:
                    return abbreviated ? Strings.InchesOfWater_Abbreviated : PropertyStrings.InchesOfWater;

                case UnitOfPressure.UnitType.InchesOfMercury:
                    return abbreviated ? PropertyStrings.InchesOfMercury_Abbreviated : PropertyStrings.InchesOfMercury;

                case UnitOfPressure.UnitType.Psi:
                    // Psi maps to the PsiAbsolute entries, so both its short and full labels name
                    // absolute pressure.
                    return abbreviated ? PropertyStrings.PsiAbsolute_Abbreviated : PropertyStrings.PsiAbsolute;

                case UnitOfPressure.UnitType.Millibar:
                    return abbreviated ? PropertyStrings.Millibar_Abbreviated : PropertyStrings.Millibar;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this UnitOfTime.UnitType timeType)
        {
            // Unlike the other unit mappers, this one takes no abbreviated flag and always returns
            // the full name from PropertyStrings. Only seconds and milliseconds have labels.
            switch (timeType)
            {
                case UnitOfTime.UnitType.Seconds:
                    return PropertyStrings.Seconds;

                case UnitOfTime.UnitType.Milliseconds:
                    return PropertyStrings.Milliseconds;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the localized key string of the passed in fit type
        /// </summary>
        /// <param name="fitType"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this CircleFit.FitType fitType)
        {
            // LeastSquares uses Least_Squares_FitType, which the cylinder and plane fit mappers
            // share. MinCircumscribe reads PropertyStrings and MaxInscribe reads Strings.
            switch (fitType)
            {
                case CircleFit.FitType.LeastSquares:
                    return PropertyStrings.Least_Squares_FitType;

                case CircleFit.FitType.MinCircumscribe:
                    return PropertyStrings.Minimum_Circumscribed;

                case CircleFit.FitType.MaxInscribe:
                    return Strings.Maximum_Inscribed;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CylinderFit.FitType fitType)
        {
            // Minimum and Maximum reuse the circle fit's Minimum_Circumscribed and
            // Maximum_Inscribed entries, so cylinder and circle fits show the same wording
            // although the member names differ.
            switch (fitType)
            {
                case CylinderFit.FitType.LeastSquares:
                    return PropertyStrings.Least_Squares_FitType;

                case CylinderFit.FitType.Minimum:
                    return PropertyStrings.Minimum_Circumscribed;

                case CylinderFit.FitType.Maximum:
                    return Strings.Maximum_Inscribed;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this PlaneFit.FitType fitType)
        {
            // The plane fits all build on least squares, but only the plain one uses the shared
            // Least_Squares_FitType entry. The max-point and min-point variants are shown as
            // Highest and Lowest plane fit types. With no default, unlisted values reach the empty
            // return after the switch.
            switch (fitType)
            {
                case PlaneFit.FitType.LeastSquares:
                    return PropertyStrings.Least_Squares_FitType;

                case PlaneFit.FitType.LeastSquaresMaxPoint:
                    return PropertyStrings.Highest_PlaneFitType;

                case PlaneFit.FitType.LeastSquaresMinPoint:
                    return PropertyStrings.Lowest_PlaneFitType;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the localized key string of the passed in target type
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this targetType targetType)
        {
            // Unlike every other mapper here, an unlisted value falls back to
            // targetType.ToString() rather than an empty string. A defined member without a case
            // therefore shows its own identifier, prefix included, and a value cast from an
            // undefined number shows its digits.
            switch (targetType)
            {
                case targetType.tt_unknown:
                    return PropertyStrings.Unknown;
                case targetType.tt_probe_default:
                    return Strings.DefaultProbe;
                case targetType.tt_reflector_default:
                    return PropertyStrings.DefaultReflector;
                case targetType.tt_reflector_rrr:
                    return PropertyStrings.AlrinorRedRingRefletor;
                case targetType.tt_reflector_brr:
                    return PropertyStrings.AlrinorBreakResistantReflector;
                case targetType.tt_reflector_tbr:
                    return PropertyStrings.AlrinorToolingBallReflector;
                case targetType.tt_reflector_mirror:
                    return PropertyStrings.Mirror;
                case targetType.tt_reflector_cateye:
                    return PropertyStrings.CatEyeRetroreflector;
                case targetType.tt_reflector_sce:
                    return PropertyStrings.AlrinorSuperCatEyeReflector;
                case targetType.tt_toolingBall:
                    return PropertyStrings.ToolingBall;
                case targetType.tt_6D_tprobe:
                    return PropertyStrings.TProbe_6D;
                case targetType.tt_6D_bprobe:
                    return PropertyStrings.BProbe_6D;
                // The plus variant shares BProbe_6D with the plain probe, so the two target types
                // show the same text.
                case targetType.tt_6D_bprobe_plus:
                    return PropertyStrings.BProbe_6D;
                case targetType.tt_6D_tmac_basic:
                    return PropertyStrings.Tmac_Basic;
                case targetType.tt_6D_tmac_extended:
                    return Strings.Tmac_Extended;
                case targetType.tt_6D_tmac_frame:
                    return PropertyStrings.Tmac_Frame;
                case targetType.tt_6D_tmac_inspect:
                    return PropertyStrings.Tmac_Inspect;
                case targetType.tt_6D_tmac_multiface:
                    return PropertyStrings.Tmac_Multiface;
                case targetType.tt_linescanner_tscan:
                    return PropertyStrings.TScan;
                case targetType.tt_linescanner_LAS:
                    return PropertyStrings.LasScanner;
                case targetType.tt_6D_iprobe:
                    return PropertyStrings.iProbe_6D;
                case targetType.tt_6D_vprobe:
                    return PropertyStrings.vProbe_6D;
                case targetType.tt_linescanner_iscan:
                    return PropertyStrings.iScan;
                case targetType.tt_activetarget_minime:
                    return PropertyStrings.ApiActiveTarget;
                case targetType.tt_lineScanner_hexarmscanner:
                    return PropertyStrings.GarrolorArmScanner;
                case targetType.tt_areascanner_zeus:
                    return PropertyStrings.GarrolorAreaScanner_Zeus;
                case targetType.tt_linescanner_faroarmscanner:
                    return PropertyStrings.VelnonorArmScanner;
                case targetType.tt_probe_dynamicprobetip:
                    return Strings.ArmProbeTip;
                case targetType.tt_reflectorless:
                    return PropertyStrings.Reflectorless;
                case targetType.tt_tape:
                    return PropertyStrings.TapeReflector;
                case targetType.tt_reflector_windowed:
                    return PropertyStrings.VelnonorWindowedSmr;
                case targetType.tt_6D_Velnonor6Probe:
                    return PropertyStrings.Velnonor6Probe;
                case targetType.tt_lineScanner_Kreon_Skyline:
                    return PropertyStrings.Kreon_Scanner;
                // The three Garrolor AS variants below share one scanner label, while plain
                // GarrolorAS gets its own string.
                case targetType.tt_lineScanner_As1:
                    return PropertyStrings.GarrolorASScanner;
                case targetType.tt_lineScanner_Arm_As1:
                    return PropertyStrings.GarrolorASScanner;
                case targetType.tt_lineScanner_As1xl:
                    return PropertyStrings.GarrolorASScanner;
                case targetType.tt_lineScannerPositioner_AP21:
                    return Strings.AP21;
                case targetType.tt_ZG_MarvelScan:
                    return Strings.Handheld_3D_Scanner;
                default:
                    // Enum.ToString returns the member name for a defined value and the numeric
                    // value otherwise, so this branch never yields an empty string.
                    return targetType.ToString();
            }
        }

        public static string GetLocalizationKey(this ImportType importType)
        {
            // Most plural members map to plural strings, but Lines, Slots, Spheres, Torii and
            // Paraboloids are shown with singular entries. Lines uses BuildingStrings.Line, shared
            // with VectorGraphicType and AnnotationType. With no default, unlisted values return
            // empty after the switch.
            switch (importType)
            {
                case ImportType.Points:
                    return Strings.Points;

                case ImportType.CloudPoints:
                    return Strings.Cloud_Points;

                case ImportType.PointFeatures:
                    return Strings.Point_Features;
                case ImportType.Circles:
                    return PropertyStrings.Circles;
                case ImportType.Ellipses:
                    return Strings.Ellipses;
                case ImportType.Planes:
                    return PropertyStrings.Planes;
                case ImportType.Cones:
                    return PropertyStrings.Cones;
                case ImportType.Lines:
                    return BuildingStrings.Line;
                case ImportType.Slots:
                    return Strings.Slot;
                case ImportType.Cylinders:
                    return PropertyStrings.Cylinders;
                case ImportType.Spheres:
                    return PropertyStrings.Sphere;
                case ImportType.Torii:
                    return PropertyStrings.Torus;
                case ImportType.Paraboloids:
                    return PropertyStrings.Paraboloid;
                case ImportType.Frames:
                    return Strings.Frames;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this DelimeterType delimiterType)
        {
            // Comma and Space reuse the entries that the thousands separator mapper shows, and
            // Space uses Space_separator rather than the PropertyStrings.Space entry used for
            // digit grouping. Other comes from Strings.
            switch (delimiterType)
            {
                case DelimeterType.Comma:
                    return PropertyStrings.Comma;
                case DelimeterType.Space:
                    return PropertyStrings.Space_separator;
                case DelimeterType.Tab:
                    return PropertyStrings.Tab;
                case DelimeterType.Other:
                    return Strings.Other;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DecimalMark decimalMark)
        {
            switch (decimalMark)
            {
                // Point is labelled with the same Point string that the thousands separator uses
                // below.
                case DecimalMark.Point:
                    return Strings.Point;

                // Comma and Single_Quote share their PropertyStrings entries with the thousands
                // separator mapper, so a decimal mark and a thousands separator set to the same
                // character show identical text.
                case DecimalMark.Comma:
                    return PropertyStrings.Comma;

                case DecimalMark.Single_Quote:
                    return PropertyStrings.Single_Quote;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ThousandsSeparator separator)
        {
            // None uses the general Strings.None entry, and the other separators share their
            // entries with DecimalMark and DelimeterType. Any other value returns an empty string.
            switch (separator)
            {
                case ThousandsSeparator.None:
                    return Strings.None;

                case ThousandsSeparator.Comma:
                    return PropertyStrings.Comma;

                case ThousandsSeparator.Space:
                    return PropertyStrings.Space_separator;

                case ThousandsSeparator.Single_Quote:
                    return PropertyStrings.Single_Quote;

                case ThousandsSeparator.Point:
                    return Strings.Point;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ImportField importField)
        {
            // Column labels for import mapping. The coordinate and direction columns return fixed
            // literals rather than string-class properties, while the remaining fields read
            // Strings, PropertyStrings or BuildingStrings. An unlisted field returns an empty
            // string.
            switch (importField)
            {
                case ImportField.Name:
                    return Strings.Name;

                case ImportField.X:
                    // X, Y and Z are uppercase literals and do not come from any string class, so
                    // they read the same under every resource set; the end-point columns use
                    // BuildingStrings instead.
                    return "X";

                case ImportField.Y:
                    return "Y";

                case ImportField.Z:
                    return "Z";

                case ImportField.EndX:
                    return BuildingStrings.EndX;

                case ImportField.EndY:
                    return BuildingStrings.EndY;

                case ImportField.EndZ:
                    return BuildingStrings.EndZ;

                case ImportField.I:
                    // The direction components I, J and K are returned as lowercase literals,
                    // unlike the uppercase X, Y and Z above.
                    return "i";

                case ImportField.J:
                    return "j";

                case ImportField.K:
                    return "k";

                case ImportField.Folder:
                    // The Folder field is labelled with the Group_Name entry rather than one named
                    // after folders.
                    return Strings.Group_Name;

                case ImportField.Ignored:
                    return Strings.Ignored;

                case ImportField.RotationX:
                    return PropertyStrings.RotationX;

                case ImportField.RotationY:
                    return PropertyStrings.RotationY;

                case ImportField.RotationZ:
                    return PropertyStrings.RotationZ;

                case ImportField.Radius:
                    return PropertyStrings.Radius;

                case ImportField.Diameter:
                    return PropertyStrings.Diameter;

                case ImportField.MajorRadius:
                    return PropertyStrings.Major_Radius;

                case ImportField.MinorRadius:
                    return PropertyStrings.Minor_Radius;

                case ImportField.MajorDiameter:
                    return PropertyStrings.Major_Diameter;

                case ImportField.MinorDiameter:
                    return PropertyStrings.Minor_Diameter;

                case ImportField.Length:
                    return Strings.Length;

                case ImportField.FocalLength:
                    return PropertyStrings.Focal_Length;

                case ImportField.Width:
                    return Strings.Width;

                case ImportField.ApexAngle:
                    return PropertyStrings.Apex_Angle;

                case ImportField.SlotType:
                    return PropertyStrings.Slot_Type;

                case ImportField.Intensity:
                    return PropertyStrings.Intensity;

                case ImportField.Quality:
                    return PropertyStrings.Quality;

                case ImportField.Error:
                    return PropertyStrings.Error;

                case ImportField.IsBoundaryPoint:
                    return Strings.IsBoundaryPoint;
                case ImportField.Timestamp:
                    return Strings.Timestamp;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this Group group)
        {
            // Several groups share a label through stacked case labels that fall into one return:
            // Advanced and Inputs_CloudExtraction_Advanced, the four colorization groups, Inputs
            // and DimensionInputs, and Nominal and NominalCreate. Separately written cases can
            // also repeat a string, as Geomfit_Settings and FitSettings both do with Fit_Settings.
            switch (group)
            {
                case Group.None:
                    return Strings.None;
                case Group.Actual:
                    return Strings.Actual;
                case Group.Advanced:
                // Stacked labels: both Advanced groups return Strings.Advanced from the single
                // statement below them.
                case Group.Inputs_CloudExtraction_Advanced:
                    return Strings.Advanced;

                case Group.Baseline:
                    return PropertyStrings.Baseline;

                case Group.Checks:
                    return PropertyStrings.Checks;
                case Group.Colorization:
                // All four colorization groups, plain, center-to-axis, center-to-center and error
                // cloud, share the one Colorization heading.
                case Group.CenterToAxisColorization:
                case Group.CenterToCenterColorization:
                case Group.ErrorCloudColorization:
                    return Strings.Colorization;

                case Group.CloudSettings:
                    return PropertyStrings.Cloud_Settings;

                case Group.Output:
                    return Strings.Output;

                case Group.Geomfit_Summary:
                    return PropertyStrings.Fit_Summary;

                case Group.Summary:
                    return PropertyStrings.Summary;

                case Group.Geomfit_Settings:
                    return PropertyStrings.Fit_Settings;

                case Group.Settings:
                    return PropertyStrings.Settings;

                case Group.CrossSections:
                    return PropertyStrings.CrossSections;
                case Group.Criteria:
                    return Strings.Criteria;
                case Group.Details:
                    return PropertyStrings.Details;
                case Group.Geomfit_Details:
                    return PropertyStrings.Fit_Details;
                case Group.DrawingItems:
                    return PropertyStrings.Drawing_Items;
                case Group.DrawingOptions:
                    return Strings.Drawing_Options;
                case Group.Endpoints:
                    return PropertyStrings.Endpoints;
                case Group.ErrorCloud:
                    return BuildingStrings.CreateNominalToActualCloud;
                case Group.Features:
                    return Strings.Features;
                case Group.Fields:
                    return PropertyStrings.Fields;
                case Group.FitSettings:
                    // Same Fit_Settings entry as Geomfit_Settings above, so the two groups show
                    // the same heading although they are distinct members.
                    return PropertyStrings.Fit_Settings;
                case Group.FrameFeature:
                    return PropertyStrings.Primary_Secondary_Tertiary_Features;
                case Group.Geometry:
                    return Strings.Geometry;
                case Group.Geometry_Offsets:
                    return PropertyStrings.Offsets;
                case Group.Geometry_ProjectedAngles:
                    return PropertyStrings.Projected_Angles;
                case Group.Hardpoints:
                    return PropertyStrings.Hardpoints;
                case Group.ClippingPlanes:
                    return PropertyStrings.Clipping_Planes;
                case Group.Inputs:
                case Group.DimensionInputs:
                    return PropertyStrings.Inputs;
                case Group.Inputs_CloudExtraction:
                    return PropertyStrings.Cloud_Extraction;
                case Group.Inputs_MeshExtraction:
                    return PropertyStrings.Mesh_Extraction;
                case Group.Measurements:
                    return PropertyStrings.Measurements;
                case Group.MeshSettings:
                    return PropertyStrings.Mesh_Settings;
                case Group.Message:
                    return PropertyStrings.Show_Message;
                case Group.Nominal:
                case Group.NominalCreate:
                    return Strings.Nominal;
                case Group.ComputedNominal:
                    return Strings.ComputedNominal;
                case Group.NominalBestFitDetails:
                    return PropertyStrings.Nominal_Best_Fit_Details;
                case Group.VoxelCloud:
                    return PropertyStrings.Voxel_Cloud;
                case Group.PatternInputs:
                    return PropertyStrings.Features_Origin;
                case Group.Points:
                    return Strings.Points;
                case Group.ReferencePoints:
                    return Strings.Reference_Points;
                case Group.ReportItemOptions:
                    return PropertyStrings.Options;
                case Group.ReportSections:
                    return Strings.Report_Sections;
                case Group.SectionContents:
                    // Returns an empty string on purpose, the same result as the default branch,
                    // so callers cannot distinguish this group from one that has no case.
                    return string.Empty;
                case Group.Statistics:
                    return PropertyStrings.Statistics;
                case Group.Tolerances:
                    return Strings.Tolerances;
                case Group.TransformGroup:
                    return PropertyStrings.Transform;
                case Group.TranslationRotation:
                    return PropertyStrings.Translation_Rotation;
                case Group.Vectors:
                    return PropertyStrings.Vectors;
                case Group.Fit_Errors:
                    return PropertyStrings.Fit_Errors;
                case Group.CenterToAxisVectors:
                    return PropertyStrings.NomAxisToActualCenter;
                case Group.CenterToCenterVectors:
                    return PropertyStrings.CenterToCenter;
                case Group.VectorGroup:
                    return Strings.Vector_Group;
                case Group.VectorSettings:
                    return PropertyStrings.Vector_Settings;
                case Group.BoolReportItemOptions:
                    return PropertyStrings.Include;
                case Group.DistanceSpacing:
                    return PropertyStrings.DistanceSpacing;
                case Group.AllowMovementRotation:
                    return PropertyStrings.AllowMovementRotation;
                case Group.MeshPostProcessing:
                    // The mesh post-processing, refine and reduce groups take their headings from
                    // XamlStrings rather than PropertyStrings or Strings.
                    return XamlStrings.PostProcessing;
                case Group.RefineMesh:
                    return XamlStrings.Refine;
                case Group.ReduceMesh:
                    return XamlStrings.Reduce;
                case Group.RawMetadata:
                    return PropertyStrings.RawMetadata;
                case Group.Metadata:
                    return PropertyStrings.Metadata;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CriteriaLabel criteriaLabel)
        {
            // Delta is shown with the Amount_Out entry, the same one CriteriaDataField.AmountOut
            // uses. With no default, unlisted labels return empty after the switch.
            switch (criteriaLabel)
            {
                case CriteriaLabel.Nominal:
                    return Strings.Nominal;
                case CriteriaLabel.Actual:
                    return Strings.Actual;

                case CriteriaLabel.Delta:
                    return PropertyStrings.Amount_Out;

                case CriteriaLabel.LowTol:
                    return PropertyStrings.Low_Tol;

                case CriteriaLabel.HighTol:
                    return PropertyStrings.High_Tol;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this Criteria criteria)
        {
            // Coordinate criteria are built by concatenation: a looked-up base word for Origin,
            // Vertex, FocalPoint or Center, then a space and either a literal axis letter or the
            // looked-up r or theta string. For example, OriginTheta gives PropertyStrings.Origin
            // plus a space plus Strings.theta, so both parts come from string classes, while
            // OriginX keeps the literal X. Unlisted criteria reach the empty return after the
            // switch.
            switch (criteria)
            {
                case GARSALIA.Data.Metrology.Criteria.None:
                    return Strings.None;
                case GARSALIA.Data.Metrology.Criteria.AngleBetween:
                    return BuildingStrings.Angle_Between;
                case GARSALIA.Data.Metrology.Criteria.Radius:
                    return PropertyStrings.Radius;
                case GARSALIA.Data.Metrology.Criteria.Diameter:
                    return PropertyStrings.Diameter;
                case GARSALIA.Data.Metrology.Criteria.IncludedAngle:
                    return PropertyStrings.Included_Angle;
                case GARSALIA.Data.Metrology.Criteria.MajorAxis:
                    return BuildingStrings.Major_Axis;
                case GARSALIA.Data.Metrology.Criteria.MinorAxis:
                    return BuildingStrings.Minor_Axis;
                case GARSALIA.Data.Metrology.Criteria.Length:
                    return Strings.Length;
                case GARSALIA.Data.Metrology.Criteria.Width:
                    return Strings.Width;
                case GARSALIA.Data.Metrology.Criteria.MinorRadius:
                    return PropertyStrings.Minor_Radius;
                case GARSALIA.Data.Metrology.Criteria.OriginX:
                    // The axis letter is a literal appended after a space, so only the Origin part
                    // comes from a string class; OriginY and OriginZ follow the same pattern.
                    return PropertyStrings.Origin + " X";
                case GARSALIA.Data.Metrology.Criteria.OriginY:
                    return PropertyStrings.Origin + " Y";
                case GARSALIA.Data.Metrology.Criteria.OriginZ:
                    return PropertyStrings.Origin + " Z";
                case GARSALIA.Data.Metrology.Criteria.OriginR:
                    // Polar components concatenate two looked-up strings, Origin and r, with a
                    // literal space between them.
                    return PropertyStrings.Origin + " " + Strings.r;
                case GARSALIA.Data.Metrology.Criteria.OriginTheta:
                    return PropertyStrings.Origin + " " + Strings.theta;
                case GARSALIA.Data.Metrology.Criteria.OriginMag:
                    // The magnitude criterion uses a single BuildingStrings deviation entry
                    // instead of the Origin-plus-suffix pattern.
                    return BuildingStrings.Origin_Deviation;
                case GARSALIA.Data.Metrology.Criteria.FocalLength:
                    return PropertyStrings.Focal_Length;
                case GARSALIA.Data.Metrology.Criteria.LengthX:
                    return PropertyStrings.LengthX;
                case GARSALIA.Data.Metrology.Criteria.LengthY:
                    return PropertyStrings.LengthY;
                case GARSALIA.Data.Metrology.Criteria.LengthZ:
                    return PropertyStrings.LengthZ;
                case GARSALIA.Data.Metrology.Criteria.LengthXY:
                    return PropertyStrings.LengthXY;
                case GARSALIA.Data.Metrology.Criteria.LengthXZ:
                    return PropertyStrings.LengthXZ;
                case GARSALIA.Data.Metrology.Criteria.LengthYZ:
                    return PropertyStrings.LengthYZ;
                case GARSALIA.Data.Metrology.Criteria.GDTFlatness:
                    return PropertyStrings.GDTFlatness;
                case GARSALIA.Data.Metrology.Criteria.GDTCircularity:
                    return PropertyStrings.GDTCircularity;
                case GARSALIA.Data.Metrology.Criteria.GDTCylindricity:
                    return PropertyStrings.GDTCylindricity;
                case GARSALIA.Data.Metrology.Criteria.GDTStraightness:
                    return PropertyStrings.GDTStraightness;
                case GARSALIA.Data.Metrology.Criteria.GDTLineProfile:
                    return PropertyStrings.GDTLineProfile;
                case GARSALIA.Data.Metrology.Criteria.GDTSurfaceProfile:
                    return Strings.GDTSurfaceProfile;
                case GARSALIA.Data.Metrology.Criteria.GDTPerpendicularity:
                    return PropertyStrings.GDTPerpendicularity;
                case GARSALIA.Data.Metrology.Criteria.GDTParallelism:
                    return PropertyStrings.GDTParallelism;
                case GARSALIA.Data.Metrology.Criteria.GDTAngularity:
                    return Strings.GDTAngularity;
                case GARSALIA.Data.Metrology.Criteria.GDTTruePosition:
                    return PropertyStrings.GDTTruePosition;
                case GARSALIA.Data.Metrology.Criteria.GDTSymmetry:
                    return PropertyStrings.GDTSymmetry;
                case GARSALIA.Data.Metrology.Criteria.GDTCircularRunout:
                    return PropertyStrings.GDTCircularRunout;
                case GARSALIA.Data.Metrology.Criteria.GDTTotalRunout:
                    return PropertyStrings.GDTTotalRunout;
                case GARSALIA.Data.Metrology.Criteria.GDTConcentricity:
                    return PropertyStrings.GDTConcentricity;
                case GARSALIA.Data.Metrology.Criteria.GDTDiameter:
                    return PropertyStrings.GDTDiameter;
                case GARSALIA.Data.Metrology.Criteria.GDTRadius:
                    return PropertyStrings.GDTRadius;
                case GARSALIA.Data.Metrology.Criteria.GDTWidth:
                    return PropertyStrings.GDTWidth;
                case GARSALIA.Data.Metrology.Criteria.GDTCompositeTruePosition:
                    return PropertyStrings.GDTCompositeTruePosition;
                case GARSALIA.Data.Metrology.Criteria.GDTCompositeSurfaceProfile:
                    return PropertyStrings.GDTCompositeSurfaceProfile;
                case GARSALIA.Data.Metrology.Criteria.GDTCompositeLineProfile:
                    return PropertyStrings.GDTCompositeLineProfile;
                case GARSALIA.Data.Metrology.Criteria.DiameterMin:
                    return PropertyStrings.Diameter_Min;
                case GARSALIA.Data.Metrology.Criteria.DiameterMax:
                    return PropertyStrings.Diameter_Max;
                case GARSALIA.Data.Metrology.Criteria.PatternAngles:
                    return PropertyStrings.PatternAngles;
                case GARSALIA.Data.Metrology.Criteria.PatternRadii:
                    return PropertyStrings.PatternRadii;
                case GARSALIA.Data.Metrology.Criteria.MaxFitError:
                    // MaxFitError is shown with the Max_Abs_Fit_Error entry, whose wording names
                    // the absolute value.
                    return BuildingStrings.Max_Abs_Fit_Error;
                case GARSALIA.Data.Metrology.Criteria.MaxMinDeviation:
                    return Strings.MaxMinDeviation;
                case GARSALIA.Data.Metrology.Criteria.Max:
                    return Strings.Max;
                case GARSALIA.Data.Metrology.Criteria.Min:
                    return Strings.Min;
                case GARSALIA.Data.Metrology.Criteria.Rms:
                    return PropertyStrings.RMS;
                case GARSALIA.Data.Metrology.Criteria.Avg:
                    return PropertyStrings.Avg;                
                case GARSALIA.Data.Metrology.Criteria.MaxLength:
                    return PropertyStrings.Max_Length;
                case GARSALIA.Data.Metrology.Criteria.MinLength:
                    return PropertyStrings.Min_Length;
                case GARSALIA.Data.Metrology.Criteria.DistanceToAxis:
                    return BuildingStrings.Distance_To_Axis;
                case GARSALIA.Data.Metrology.Criteria.CompensatedMag:
                    return BuildingStrings.CompensatedMag;
                case GARSALIA.Data.Metrology.Criteria.RotationAboutX:
                    // The rotation criteria reuse the RotationX, RotationY and RotationZ entries
                    // from the import-field mapper.
                    return PropertyStrings.RotationX;
                case GARSALIA.Data.Metrology.Criteria.RotationAboutY:
                    return PropertyStrings.RotationY;
                case GARSALIA.Data.Metrology.Criteria.RotationAboutZ:
                    return PropertyStrings.RotationZ;
                case GARSALIA.Data.Metrology.Criteria.IncludedHalfAngle:
                    return BuildingStrings.Included_Half_Angle;
                case GARSALIA.Data.Metrology.Criteria.CompensatedX:
                    return PropertyStrings.CompensatedX;
                case GARSALIA.Data.Metrology.Criteria.CompensatedY:
                    return PropertyStrings.CompensatedY;
                case GARSALIA.Data.Metrology.Criteria.CompensatedZ:
                    return PropertyStrings.CompensatedZ;
                case GARSALIA.Data.Metrology.Criteria.CompensatedR:
                    return PropertyStrings.CompensatedR;
                case GARSALIA.Data.Metrology.Criteria.CompensatedTheta:
                    return PropertyStrings.CompensatedTheta;
                case GARSALIA.Data.Metrology.Criteria.DeviationAlongNormal:
                    return BuildingStrings.DeviationAlongNormal;
                case GARSALIA.Data.Metrology.Criteria.VertexX:
                    return Strings.Vertex + " X";
                case GARSALIA.Data.Metrology.Criteria.VertexY:
                    return Strings.Vertex + " Y";
                case GARSALIA.Data.Metrology.Criteria.VertexZ:
                    return Strings.Vertex + " Z";
                case GARSALIA.Data.Metrology.Criteria.VertexR:
                    return Strings.Vertex + " " + Strings.r;
                case GARSALIA.Data.Metrology.Criteria.VertexTheta:
                    return Strings.Vertex + " " + Strings.theta;
                case GARSALIA.Data.Metrology.Criteria.VertexDeviation:
                    return Strings.VertexDeviation;
                case GARSALIA.Data.Metrology.Criteria.FocalPointX:
                    return PropertyStrings.FocalPoint + " X";
                case GARSALIA.Data.Metrology.Criteria.FocalPointY:
                    return PropertyStrings.FocalPoint + " Y";
                case GARSALIA.Data.Metrology.Criteria.FocalPointZ:
                    return PropertyStrings.FocalPoint + " Z";
                case GARSALIA.Data.Metrology.Criteria.FocalPointR:
                    return PropertyStrings.FocalPoint + " " + Strings.r;
                case GARSALIA.Data.Metrology.Criteria.FocalPointTheta:
                    return PropertyStrings.FocalPoint + " " + Strings.theta;
                case GARSALIA.Data.Metrology.Criteria.FocalPointDeviation:
                    return Strings.FocalPointDeviation;
                case GARSALIA.Data.Metrology.Criteria.CenterX:
                    return PropertyStrings.Center + " X";
                case GARSALIA.Data.Metrology.Criteria.CenterY:
                    return PropertyStrings.Center + " Y";
                case GARSALIA.Data.Metrology.Criteria.CenterZ:
                    return PropertyStrings.Center + " Z";
                case GARSALIA.Data.Metrology.Criteria.CenterMag:
                    return BuildingStrings.Center_Deviation;
                case GARSALIA.Data.Metrology.Criteria.CenterR:
                    return PropertyStrings.Center + " " + Strings.r;
                case GARSALIA.Data.Metrology.Criteria.CenterTheta:
                    return PropertyStrings.Center + " " + Strings.theta;
                case GARSALIA.Data.Metrology.Criteria.MinorDiameter:
                    return PropertyStrings.Minor_Diameter;

                case GARSALIA.Data.Metrology.Criteria.CustomLength:
                    // The two custom criteria have their own PropertyStrings entries and are the
                    // last cases; any later criterion falls to the empty return.
                    return PropertyStrings.CustomLengthCriteria;

                case GARSALIA.Data.Metrology.Criteria.CustomAngle:
                    return PropertyStrings.CustomAngleCriteria;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this hudStatusType hStatusType)
        {
            // Each instrument status maps to one entry, mostly from PropertyStrings, with a few
            // from Strings. Entries such as Searching___ and Measuring___ carry trailing
            // underscores in their names, which belong to the resource identifiers. Any status
            // without a case returns an empty string.
            switch (hStatusType)
            {
                case hudStatusType.HSTATUS_UNKNOWN:
                    return PropertyStrings.Unknown;
                case hudStatusType.HSTATUS_CONNECTED:
                    return PropertyStrings.Connected;
                case hudStatusType.HSTATUS_DISCONNECTED:
                    return PropertyStrings.Disconnected;
                case hudStatusType.HSTATUS_ERROR:
                    return PropertyStrings.Error;
                case hudStatusType.HSTATUS_SEARCHING:
                    return PropertyStrings.Searching___;
                case hudStatusType.HSTATUS_DRIVING:
                    return PropertyStrings.Driving___;
                case hudStatusType.HSTATUS_WAITING_FOR_TARGET:
                    return PropertyStrings.Waiting_for_Target;
                case hudStatusType.HSTATUS_NOT_READY:
                    return Strings.Not_Ready;
                case hudStatusType.HSTATUS_READY:
                    return PropertyStrings.Ready;
                case hudStatusType.HSTATUS_WAITING_FOR_MOVE:
                    return PropertyStrings.Waiting_for_Move;
                case hudStatusType.HSTATUS_WAITING_FOR_STABLE:
                    return PropertyStrings.Waiting_for_Stable;
                case hudStatusType.HSTATUS_CHANGING_FACE:
                    return PropertyStrings.Changing_Face;
                case hudStatusType.HSTATUS_MEASURING:
                    return PropertyStrings.Measuring___;
                case hudStatusType.HSTATUS_MEASUREMENT_STOPPED:
                    return PropertyStrings.Measurement_Stopped;
                case hudStatusType.HSTATUS_ACQUISITION_PROFILE_CHANGED:
                    return PropertyStrings.Acquisition_Profile_Changed;
                case hudStatusType.HSTATUS_WAITING_FOR_LASER_TO_STABILIZE:
                    return PropertyStrings.Waiting_for_the_Laser_to_Stabilize;
                case hudStatusType.HSTATUS_WAITING_FOR_INITIALIZATION:
                    return Strings.Waiting_for_Initialization;
                case hudStatusType.HSTATUS_WAITING_FOR_CONTROLLER:
                    return PropertyStrings.Waiting_for_Controller;
                case hudStatusType.HSTATUS_COMPLETED_LASER_STABILIZATION:
                    return PropertyStrings.Completed_Laser_Stabilization;
                case hudStatusType.HSTATUS_COMPLETED_INITIALIZATION:
                    return PropertyStrings.Completed_Initialization;
                case hudStatusType.HSTATUS_COMPLETED_CONTROLLER:
                    return PropertyStrings.Completed_Controller;
                case hudStatusType.HSTATUS_PRE_CONDITION:
                    return PropertyStrings.Pre_Condition;
                case hudStatusType.HSTATUS_WARNING:
                    return Strings.Warning;
                case hudStatusType.HSTATUS_INFORMATION:
                    return PropertyStrings.Information;
                case hudStatusType.HSTATUS_QUEUED:
                    return Strings.Warning;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DialogButton buttonType)
        {
            // Button captions mostly come from Strings; Yes, Discard, Retry, Delete_Some,
            // Overwrite and Skip read PropertyStrings. Any other button returns an empty string,
            // so a caption-less button gets empty text.
            switch (buttonType)
            {
                case DialogButton.OK:
                    return Strings.OK;
                case DialogButton.Yes:
                    return PropertyStrings.Yes;
                case DialogButton.No:
                    return Strings.No;
                case DialogButton.Save:
                    return Strings.Save;
                case DialogButton.Discard:
                    return PropertyStrings.Discard;
                case DialogButton.Cancel:
                    return Strings.Cancel;
                case DialogButton.Delete:
                    return Strings.Delete;
                case DialogButton.Confirm:
                    return Strings.Confirm;
                case DialogButton.Exit:
                    return Strings.Exit;
                case DialogButton.Deactivate:
                    return Strings.Deactivate;
                case DialogButton.SaveAs:
                    return Strings.Save_As___;
                case DialogButton.Retry:
                    return PropertyStrings.Retry;
                case DialogButton.Delete_Some:
                    // The captions for these last buttons are worded differently from the member
                    // names: Delete_Some shows Delete_Settings and Overwrite shows
                    // Overwrite_Existing.
                    return PropertyStrings.Delete_Settings;
                case DialogButton.Overwrite:
                    return PropertyStrings.Overwrite_Existing;
                case DialogButton.Skip:
                    // Skip is captioned with the Do_Nothing entry.
                    return PropertyStrings.Do_Nothing;
                case DialogButton.Open:
                    return Strings.Open;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this AlignmentFeaturePoints.ConstraintSituation constraintType)
        {
            // Underconstrained and MarginallyUnderconstrained are stacked onto one return, so both
            // show the Underconstrained label. With no default, unlisted situations return empty
            // after the switch.
            switch (constraintType)
            {
                case AlignmentFeaturePoints.ConstraintSituation.Unknown:
                    return PropertyStrings.Unknown;
                case AlignmentFeaturePoints.ConstraintSituation.Underconstrained:
                case AlignmentFeaturePoints.ConstraintSituation.MarginallyUnderconstrained:
                    return PropertyStrings.Underconstrained;
                case AlignmentFeaturePoints.ConstraintSituation.Constrained:
                    return PropertyStrings.Constrained;
                case AlignmentFeaturePoints.ConstraintSituation.Overconstrained:
                    return PropertyStrings.Overconstrained;
                case AlignmentFeaturePoints.ConstraintSituation.WeaklyConstrained:
                    return Strings.Weakly_Constrained;
                case AlignmentFeaturePoints.ConstraintSituation.SolverFailed:
                    return Strings.Solver_Failed;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this SettingType settingType)
        {
            // Only the application and instrument settings types have labels; the instrument one
            // shares PropertyStrings.Instrument_Settings with the instrument page of the
            // getting-started steps.
            switch (settingType)
            {
                case SettingType.ApplicationSettings:
                    return Strings.Application_Settings;
                case SettingType.InstrumentSettings:
                    return PropertyStrings.Instrument_Settings;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GettingStartedSteps stepType)
        {
            // Each step maps to one entry. The welcome page uses Strings.Next, the instrument page
            // shares Instrument_Settings with SettingType, and the GDT step uses a Strings entry
            // named after a GDT options validator.
            switch (stepType)
            {
                case GettingStartedSteps.WelcomePage:
                    return Strings.Next;
                case GettingStartedSteps.DefaultInstrumentPage:
                    return PropertyStrings.Instrument_Settings;
                case GettingStartedSteps.UnitsAndPrecisionPage:
                    return PropertyStrings.Units_and_Display_Decimal_Places;
                case GettingStartedSteps.ConfigureGDT:
                    return Strings.GDTOptionsViewModel_EnableGDTExtract_Check_Pre_Eval_Validator;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ColorTheme themeType)
        {
            // Dark comes from Strings and Light from PropertyStrings. An unlisted theme returns an
            // empty string.
            switch (themeType)
            {
                case ColorTheme.Dark:
                    return Strings.Dark;
                case ColorTheme.Light:
                    return PropertyStrings.Light;
                case ColorTheme.NineteenNinety:
                    // A numeric literal, not a string-class property, so this theme's name is the
                    // same under every resource set.
                    return "1990";

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this Options optionType)
        {
            // Each options page maps to one entry. ToleranceOptions shares Strings.Tolerances with
            // Group.Tolerances, and InterfaceOptions shares PropertyStrings.Interface with
            // ProjectSettingsOptions.Interface.
            switch (optionType)
            {
                case Options.InterfaceOptions:
                    return PropertyStrings.Interface;
                case Options.SelectionOptions:
                    return Strings.Selection;
                case Options.GraphicsOptions:
                    return Strings.Graphics;
                case Options.CADOptions:
                    return Strings.CAD;
                case Options.UnitsOptions:
                    return PropertyStrings.Units;
                case Options.MeasurementOptions:
                    return Strings.Measurement;
                case Options.ToleranceOptions:
                    return Strings.Tolerances;
                case Options.DefaultColorOptions:
                    return PropertyStrings.Colors;
                case Options.GDTOptions:
                    return PropertyStrings.Gdt;
                case Options.ReportingOptions:
                    return Strings.Reporting;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GroupNodeName groupFeatureType)
        {
            // Three group node names map to Strings entries; any other node returns an empty
            // string.
            switch (groupFeatureType)
            {
                case GroupNodeName.Alignments:
                    return Strings.Alignments;
                case GroupNodeName.Instruments:
                    return Strings.Instruments;
                case GroupNodeName.WatchWindows:
                    return Strings.Watch_Windows;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ProjectSettingsOptions projectSettingType)
        {
            // Interface is the only project-settings option with a label; every other value,
            // whether defined or not, returns an empty string.
            switch (projectSettingType)
            {
                case ProjectSettingsOptions.Interface:
                    return PropertyStrings.Interface;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DateFormat formatType)
        {
            // Default uses the general Strings.Default entry shared with the separator mappers
            // below; the three named formats each have a PropertyStrings entry.
            switch (formatType)
            {
                case DateFormat.Default:
                    return Strings.Default;
                case DateFormat.American:
                    return PropertyStrings.American_Date_Format;
                case DateFormat.International:
                    return PropertyStrings.Intl_Date_Format;
                case DateFormat.Japanese:
                    return PropertyStrings.Japanese_Date_Format;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DecimalSeparators decimalSepType)
        {
            // The period and apostrophe entries are shared with the digit-grouping mapper, and the
            // comma entry with both the list and digit-grouping mappers.
            switch (decimalSepType)
            {
                case DecimalSeparators.Default:
                    return Strings.Default;
                case DecimalSeparators.Period:
                    return PropertyStrings.SeparatorPeriod;
                case DecimalSeparators.Comma:
                    return Strings.SeparatorComma;
                case DecimalSeparators.Apostrophe:
                    return PropertyStrings.SeparatorApostrophe;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ListSeparators listSepType)
        {
            // Default and Comma reuse the general entries from the decimal separator mapper;
            // SemiColon has its own Strings entry.
            switch (listSepType)
            {
                case ListSeparators.Default:
                    return Strings.Default;
                case ListSeparators.SemiColon:
                    return Strings.SeparatorSemiColon;
                case ListSeparators.Comma:
                    return Strings.SeparatorComma;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DigitGroupingSeparators dgSepType)
        {
            // The digit-grouping options reuse the separator entries above, except Space, which
            // has its own entry.
            switch (dgSepType)
            {
                case DigitGroupingSeparators.Default:
                    return Strings.Default;
                case DigitGroupingSeparators.Space:
                    // This Space uses PropertyStrings.Space, a different entry from the
                    // Space_separator shown by the delimiter and thousands separator mappers.
                    return PropertyStrings.Space;
                case DigitGroupingSeparators.Comma:
                    return Strings.SeparatorComma;
                case DigitGroupingSeparators.Period:
                    return PropertyStrings.SeparatorPeriod;
                case DigitGroupingSeparators.Apostrophe:
                    return PropertyStrings.SeparatorApostrophe;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this AnnotationType zoneType)
        {
            // Border is shown as Content_Region and Text as TextBox, so these labels differ from
            // the member names. Line shares BuildingStrings.Line. With no default, unlisted
            // annotations return empty after the switch.
            switch (zoneType)
            {
                case AnnotationType.Border:
                    return PropertyStrings.Content_Region;
                case AnnotationType.Ellipse:
                    return Strings.Ellipse;
                case AnnotationType.Image:
                    return PropertyStrings.Image;
                case AnnotationType.Line:
                    return BuildingStrings.Line;
                case AnnotationType.Rectangle:
                    return Strings.Rectangle;
                case AnnotationType.Text:
                    return PropertyStrings.TextBox;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this ScaleMethod scaleMethod)
        {
            // Manual shares Strings.Manual with MeasurementMode.Manual; the coefficient and
            // scale-bar methods have their own PropertyStrings entries.
            switch (scaleMethod)
            {
                case ScaleMethod.Manual:
                    return Strings.Manual;
                case ScaleMethod.From_CTE:
                    return PropertyStrings.From_CTE;
                case ScaleMethod.From_Scale_Bar:
                    return PropertyStrings.From_Scale_Bar;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this Materials material)
        {
            // Alloy grades are built by concatenation: a looked-up family word, then a space and a
            // literal grade code in parentheses. For example, SteelAlloy4140 gives
            // PropertyStrings.SteelAlloy followed by " (4140)". Materials without a grade return a
            // single entry, and any material without a case returns an empty string.
            switch (material)
            {
                case Materials.Custom:
                    return Strings.Custom;
                case Materials.AluminumAlloy356Pt0:
                    // Only the family word comes from a string class; the grade code in
                    // parentheses is literal and the same under every resource set, and the other
                    // aluminum grades follow the same pattern.
                    return PropertyStrings.AluminumAlloy + " (356.0)";
                case Materials.AluminumAlloy1100:
                    return PropertyStrings.AluminumAlloy + " (1100)";
                case Materials.AluminumAlloy2011:
                    return PropertyStrings.AluminumAlloy + " (2011)";
                case Materials.AluminumAlloy2024:
                    return PropertyStrings.AluminumAlloy + " (2024)";
                case Materials.AluminumAlloy5086:
                    return PropertyStrings.AluminumAlloy + " (5086)";
                case Materials.AluminumAlloy6061:
                    return PropertyStrings.AluminumAlloy + " (6061)";
                case Materials.AluminumAlloy7075:
                    return PropertyStrings.AluminumAlloy + " (7075)";
                case Materials.CastAluminum:
                    return PropertyStrings.Cast_Aluminum;
                case Materials.CastIron:
                    return PropertyStrings.Cast_Iron;
                case Materials.Concrete:
                    return PropertyStrings.Concrete;
                case Materials.CopperC11000:
                    return PropertyStrings.CopperAlloy + " (C11000)";
                case Materials.CopperC17200:
                    return PropertyStrings.CopperAlloy + " (C17200)";
                case Materials.CopperC22000:
                    return PropertyStrings.CopperAlloy + " (C22000)";
                case Materials.CopperC23000:
                    return PropertyStrings.CopperAlloy + " (C23000)";
                case Materials.CopperC26000:
                    return PropertyStrings.CopperAlloy + " (C26000)";
                case Materials.CopperC27000:
                    return PropertyStrings.CopperAlloy + " (C27000)";
                case Materials.CopperC36000:
                    return PropertyStrings.CopperAlloy + " (C36000)";
                case Materials.CopperC51000:
                    return PropertyStrings.CopperAlloy + " (C51000)";
                case Materials.CopperC62300:
                    return PropertyStrings.CopperAlloy + " (C62300)";
                case Materials.CopperC71500:
                    return PropertyStrings.CopperAlloy + " (C71500)";
                case Materials.CopperC93200:
                    return PropertyStrings.CopperAlloy + " (C93200)";
                case Materials.Fiberglass:
                    return PropertyStrings.Fiberglass;
                case Materials.Glass:
                    return PropertyStrings.Glass;
                case Materials.Granite:
                    return PropertyStrings.Granite;
                case Materials.GraphiteAeroCarbonFiber:
                    return Strings.Graphite_AeroCarbonFiber;
                case Materials.GraphiteCommCarbonFiber:
                    return PropertyStrings.Graphite_CommCarbonFiber;
                case Materials.Inconel625:
                    return PropertyStrings.Inconel + " (625)";
                case Materials.Inconel718:
                    return PropertyStrings.Inconel + " (718)";
                case Materials.Invar:
                    return PropertyStrings.Invar;
                case Materials.Kirksite:
                    return PropertyStrings.Kirksite;
                case Materials.Kovar:
                    return PropertyStrings.Kovar;
                case Materials.MagnesiumAlloyAz31B:
                    return PropertyStrings.Magnesium_Alloy + " (AZ31B)";
                case Materials.MonelAlloy:
                    return Strings.Monel_Alloy;
                case Materials.Nickel200:
                    return PropertyStrings.Nickel200;
                case Materials.Nylon:
                    return PropertyStrings.Nylon;
                case Materials.PhosphorBronzeColdRolled:
                    return PropertyStrings.Phosphor_ColdRolled;
                case Materials.PhosphorBronzeSpringTemper:
                    return PropertyStrings.Phosphor_SpringTemper;
                case Materials.Polystyrene:
                    return Strings.Polystyrene;
                case Materials.Ren350Blue:
                    return PropertyStrings.Ren350_Blue;
                case Materials.Ren450Brown:
                    return PropertyStrings.Ren450_Brown;
                case Materials.Ren460Brown:
                    return PropertyStrings.Ren460_Brown;
                case Materials.Ren470LtGray:
                    return PropertyStrings.Ren470_LtGray;
                case Materials.Ren540LtGray:
                    return PropertyStrings.Ren540_LtGray;
                case Materials.Ren550Cream:
                    return PropertyStrings.Ren550_Cream;
                case Materials.Ren560White:
                    return PropertyStrings.Ren560_White;
                case Materials.Rubber:
                    return PropertyStrings.Rubber;
                case Materials.StainlessAlloy304:
                    return PropertyStrings.Stainless_Steel + " (304)";
                case Materials.StainlessAlloy316:
                    return PropertyStrings.Stainless_Steel + " (316)";
                case Materials.StainlessAlloy405:
                    return PropertyStrings.Stainless_Steel + " (405)";
                case Materials.StainlessAlloy440A:
                    return PropertyStrings.Stainless_Steel + " (440A)";
                case Materials.StainlessAlloy177Ph:
                    // The literal grade text differs from the member name: StainlessAlloy177Ph is
                    // shown with the hyphenated "17-7PH" designation.
                    return PropertyStrings.Stainless_Steel + " (17-7PH)";
                case Materials.SteelAlloyA36:
                    return PropertyStrings.SteelAlloy + " (A36)";
                case Materials.SteelAlloy1020:
                    return PropertyStrings.SteelAlloy + " (1020)";
                case Materials.SteelAlloy1040:
                    return PropertyStrings.SteelAlloy + " (1040)";
                case Materials.SteelAlloy4140:
                    return PropertyStrings.SteelAlloy + " (4140)";
                case Materials.SteelAlloy4340:
                    return PropertyStrings.SteelAlloy + " (4340)";
                case Materials.Timber:
                    return PropertyStrings.Timber;
                case Materials.TitaniumAlloyPure:
                    // The one material that concatenates two string-class properties: the titanium
                    // family word, then Strings.Pure wrapped in literal parentheses, so both words
                    // come from the resources.
                    return PropertyStrings.Titanium_Alloy + " (" + Strings.Pure + ")";
                case Materials.TitaniumAlloyTi5Al25Sn:
                    return PropertyStrings.Titanium_Alloy + " (Ti-5Al-2.5Sn)";
                case Materials.TitaniumAlloyTi6Al4V:
                    return PropertyStrings.Titanium_Alloy + " (Ti-6Al-4V)";
                case Materials.TitaniumAlloyTi8Mn:
                    return PropertyStrings.Titanium_Alloy + " (Ti-8Mn)";
                case Materials.YellowBrass:
                    return PropertyStrings.YellowBrass;
                case Materials.ZerodurEc2:
                    return PropertyStrings.Zerodur_EC2;
                case Materials.Zinc:
                    return Strings.Zinc;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this FilterCriteriaItems item)
        {
            // Intersect is shown with the Intersection entry and Union with Union; any other value
            // returns an empty string.
            switch (item)
            {
                case FilterCriteriaItems.Intersect:
                    return PropertyStrings.Intersection;
                case FilterCriteriaItems.Union:
                    return PropertyStrings.Union;

                default:
                    return string.Empty;
            }
        }
        public static string GetLocalizationKey(this CoordinateSystem coordinateSystem)
        {
            // Cylindrical uses CylindricalCoordinateSystem, not the PropertyStrings.Cylindrical
            // entry that labels the GDT cylindrical zone, so the two labels can be worded
            // independently.
            switch (coordinateSystem)
            {
                case CoordinateSystem.Cartesian:
                    return PropertyStrings.Cartesian;
                case CoordinateSystem.Cylindrical:
                    return PropertyStrings.CylindricalCoordinateSystem;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ColorizationMode colorizationMode)
        {
            // Subdued comes from Strings while Uncolored and Colored come from PropertyStrings.
            switch (colorizationMode)
            {
                case ColorizationMode.Uncolored:
                    return PropertyStrings.Uncolored;
                case ColorizationMode.Subdued:
                    return Strings.Subdued;
                case ColorizationMode.Colored:
                    return PropertyStrings.Colored;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this eButtonHitType eButtonHitType)
        {
            // none returns an empty literal and the default returns string.Empty, so both produce
            // the same empty value.
            switch (eButtonHitType)
            {
                case eButtonHitType.none:
                    return "";
                case eButtonHitType.longHold:
                    return PropertyStrings.Long_Hold;
                case eButtonHitType.doubleClick:
                    return PropertyStrings.Double_Click;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ProgrammableButtonFunctions programmableButtonFunctions)
        {
            // Only four functions return a label from inside the switch. CONTACT breaks out
            // instead, and it and any unlisted function reach the empty-string return after the
            // switch.
            switch (programmableButtonFunctions)
            {
                case ProgrammableButtonFunctions.Nothing:
                    return PropertyStrings.Nothing;

                case ProgrammableButtonFunctions.CONTACT:
                    // break leaves the switch without returning, so CONTACT reaches the final
                    // return and gets an empty string.
                    break;

                case ProgrammableButtonFunctions.MeasureStop:
                    return Strings.MeasureStop;

                case ProgrammableButtonFunctions.IterateMeasProfile:
                    return PropertyStrings.IterateMeasProfile;

                case ProgrammableButtonFunctions.SendUpdate:
                    return PropertyStrings.SendUpdate;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this UserSelectableProgrammableButtons userSelectableProgrammableButtons)
        {
            // Most buttons map to one entry, but FitAll and FitSelected compose their labels with
            // string.Format. The next and previous buttons show the Next_Action and
            // Previous_Action entries, and Remeasure reads CommandStrings.
            switch (userSelectableProgrammableButtons)
            {
                case UserSelectableProgrammableButtons.NextConfirm:
                    return PropertyStrings.Next_Action;

                case UserSelectableProgrammableButtons.DeleteLastMeasurement:
                    return PropertyStrings.DeleteLastMeasurement;

                case UserSelectableProgrammableButtons.DeleteLastFeature:
                    return PropertyStrings.DeleteLastFeature;

                case UserSelectableProgrammableButtons.PreviousFeature:
                    return PropertyStrings.Previous_Action;

                case UserSelectableProgrammableButtons.ToggleCloudAndClippingPlane:
                    return Strings.Toggle_Cloud_Clipping_Plane;

                case UserSelectableProgrammableButtons.FitAll:
                    // PropertyStrings.View____0_ is used as a composite format string, and
                    // Strings.Fit_All fills its {0} placeholder. If that format string has no
                    // placeholder, the argument is dropped; if it refers to an index above 0,
                    // string.Format throws FormatException.
                    return string.Format(PropertyStrings.View____0_, Strings.Fit_All);

                case UserSelectableProgrammableButtons.FitSelected:
                    return string.Format(PropertyStrings.View____0_, Strings.Fit_Selected);

                case UserSelectableProgrammableButtons.IterateSelectableTarget:
                    return PropertyStrings.IterateSelectableTarget;

                case UserSelectableProgrammableButtons.IterateSelTargTooling:
                    return PropertyStrings.IterateSelTargTooling;

                case UserSelectableProgrammableButtons.Remeasure:
                    // The only caption read from CommandStrings, so it matches the text of the
                    // command with the same entry.
                    return CommandStrings.Remeasure;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CadExtractionMode cadExtractionMode)
        {
            // Most extraction modes read ExtractionMode_ entries from PropertyStrings;
            // PrimitiveGeometry is shown as ExtractionMode_Feature, and EdgeCurve uses the general
            // Strings.Curve.
            switch (cadExtractionMode)
            {
                case CadExtractionMode.PrimitiveGeometry:
                    return PropertyStrings.ExtractionMode_Feature;

                case CadExtractionMode.SurfacePoints:
                    return PropertyStrings.ExtractionMode_CadSurfacePoints;

                case CadExtractionMode.EdgePoints:
                    return PropertyStrings.ExtractionMode_CadEdgePoints;

                case CadExtractionMode.NominalGeometryFromPoints:
                    return PropertyStrings.ExtractionMode_NominalGeometryFromPoints;

                case CadExtractionMode.GeneralSurface:
                    return PropertyStrings.ExtractionMode_CadGeneralSurface;

                case CadExtractionMode.EdgeCurve:
                    return Strings.Curve;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this AcType acType)
        {
            // Several acquisition types are shown with wording that differs from the member names,
            // for example Search as Target_Search and Drive as Drive_to_Point. With no default,
            // unlisted types return empty after the switch.
            switch (acType)
            {
                case AcType.SinglePoint:
                    return PropertyStrings.Single_Point;

                case AcType.StablePoint:
                    return PropertyStrings.Stable_Point;

                case AcType.SpatialScan:
                    return PropertyStrings.Spatial_Scan;

                case AcType.TemporalScan:
                    return PropertyStrings.Temporal_Scan;

                case AcType.Search:
                    return PropertyStrings.Target_Search;

                case AcType.Level:
                    return PropertyStrings.Level;

                case AcType.AcAutoScan:
                    return PropertyStrings.Auto_Scan;

                case AcType.AcAreaScan:
                    return PropertyStrings.Area_Scan;

                case AcType.AcSurfacePoints:
                    return PropertyStrings.Surface_Points;

                case AcType.AcLineScan:
                    return PropertyStrings.Line_Scan;

                case AcType.AcRingScan:
                    return PropertyStrings.Ring_Scan;

                case AcType.AcPatchScan:
                    return PropertyStrings.Patch_Scan;

                case AcType.Drive:
                    return PropertyStrings.Drive_to_Point;

                case AcType.AcSearchWindow:
                    return PropertyStrings.Search_Window;

                case AcType.AcScanWindow:
                    return PropertyStrings.Scan_Window;

                case AcType.Scan:
                    // The plain Scan member is labelled with the Line_Scan_Filter entry, not a
                    // generic scan string.
                    return PropertyStrings.Line_Scan_Filter;

                case AcType.LEVEL_MONITOR:
                    return PropertyStrings.Level_Monitor;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this ScanType scanType)
        {
            // Area and Line map to the perimeter-type entries; any other scan type returns an
            // empty string.
            switch (scanType)
            {
                case ScanType.Area:
                    return PropertyStrings.AreaScanPerimeterType;
                case ScanType.Line:
                    return PropertyStrings.LineScanPerimeterType;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this PercentStopsColorStyle colorStyle)
        {
            // Continuous shares its entry with ColorizerStyleType.Continuous, and Discrete has its
            // own entry.
            switch (colorStyle)
            {
                case PercentStopsColorStyle.Discrete:
                    return PropertyStrings.Discrete;
                case PercentStopsColorStyle.Continuous:
                    return PropertyStrings.Continuous;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ColorizationStyle style)
        {
            // PercentStops is shown as Evenly_Spaced. The two toleranced styles read separate
            // PropertyStrings entries.
            switch (style)
            {
                case ColorizationStyle.PercentStops:
                    return PropertyStrings.Evenly_Spaced;
                case ColorizationStyle.Toleranced:
                    return PropertyStrings.ColorizationStyle_Toleranced;
                case ColorizationStyle.TolerancedWithWarning:
                    return PropertyStrings.Toleranced_With_Warning;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the localized key string of the passed in preset view type
        /// </summary>
        /// <param name="presetView"></param>
        /// <returns></returns>
        public static string GetLocalizationKey(this PresetView presetView)
        {
            // The six axis views return signed literals such as "-Z" and "+X" that do not come
            // from any string class; only Oblique is looked up. An unlisted view returns an empty
            // string.
            switch (presetView)
            {
                case PresetView.NegZ:
                    return "-Z";
                case PresetView.PosZ:
                    return "+Z";
                case PresetView.NegY:
                    return "-Y";
                case PresetView.PosY:
                    return "+Y";
                case PresetView.NegX:
                    return "-X";
                case PresetView.PosX:
                    return "+X";
                case PresetView.Oblique:
                    return Strings.Oblique_View;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this PlayToys.SaveBehaviorOption exportOption)
        {
            // The enum is nested in a view model reached through the PlayToys alias.
            // DateAndTimePrefix is shown as Prefix_Timestamp, and IncrementFilename as
            // Increment_Filename.
            switch (exportOption)
            {
                case PlayToys.SaveBehaviorOption.Overwrite:
                    return PropertyStrings.Overwrite;

                case PlayToys.SaveBehaviorOption.DateAndTimePrefix:
                    return PropertyStrings.Prefix_Timestamp;

                case PlayToys.SaveBehaviorOption.IncrementFilename:
                    return PropertyStrings.Increment_Filename;

                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this MeasurementTriggerOutputMode outputMode)
        {
            // AllTogether is shown with the Combine entry. With no default, any other mode reaches
            // the empty return after the switch.
            switch (outputMode)
            {
                case MeasurementTriggerOutputMode.AllTogether:
                    return PropertyStrings.Combine;

                case MeasurementTriggerOutputMode.SortedByTrigger:
                    return PropertyStrings.SortedByTrigger;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this ProjectionMode projectionMode)
        {
            // This is the ProjectionMode resolved through the usings, distinct from
            // ComparisonSettings.ProjectionMode above. PlanePerFeature is shown as Per_Feature,
            // and the other three use general Strings entries.
            switch (projectionMode)
            {
                case ProjectionMode.Auto:
                    return Strings.Auto;
                case ProjectionMode.Custom:
                    return Strings.Custom;
                case ProjectionMode.Off:
                    return Strings.Off;
                case ProjectionMode.PlanePerFeature:
                    return Strings.Per_Feature;

                default:
                    return string.Empty;
            }
        }

		/// <summary>
		/// Returns the localized string for a given CADImportError enumeration value
		/// </summary>
		/// <param name="err"></param>
		/// <returns></returns>
		public static string GetCADImportError(this CADImportError err)
		{
            var localizedString = "Unknown error";
            // Unlike the other mappers, each case assigns a local and breaks, and the single
            // return after the switch hands that local back. The default branch returns an empty
            // string directly and skips that return.
            switch (err)
			{
				case CADImportError.cadImportErr_NoError:
					localizedString = Strings.CADImportError_NoError;
					break;
				case CADImportError.cadImportErr_Unspecified:
					localizedString = PropertyStrings.CADImportError_Unspecified;
					break;
				case CADImportError.cadImportErr_UserCancelled:
					localizedString = PropertyStrings.CADImportError_UserCancelled;
					break;

                case CADImportError.cadImportErr_LoadLibraryFailure:
					localizedString = PropertyStrings.CADImportError_LoadLibraryFailure;
					break;
				case CADImportError.cadImportErr_LibraryVersion:
					localizedString = PropertyStrings.CADImportError_LibraryVersion;
					break;
				case CADImportError.cadImportErr_License:
					localizedString = PropertyStrings.CADImportError_License;
					break;
				case CADImportError.cadImportErr_InternalInit:
					localizedString = PropertyStrings.CADImportError_InternalInit;
					break;

                case CADImportError.cadImportErr_BadFilename:
					localizedString = PropertyStrings.CADImportError_BadFilename;
					break;
				case CADImportError.cadImportErr_FileAccess:
					localizedString = PropertyStrings.CADImportError_FileAccess;
					break;
				case CADImportError.cadImportErr_ReadSettings:
					localizedString = PropertyStrings.CADImportError_ReadSettings;
					break;
				case CADImportError.cadImportErr_InvalidFileFormat:
					localizedString = PropertyStrings.CADImportError_InvalidFileFormat;
					break;
				case CADImportError.cadImportErr_ReaderNotImplemented:
					localizedString = PropertyStrings.CADImportError_ReaderNotImplemented;
					break;
				case CADImportError.cadImportErr_LoadModel:
					localizedString = PropertyStrings.CADImportError_LoadModel;
					break;
				case CADImportError.cadImportErr_LoadModelMultiEntry:
					localizedString = PropertyStrings.CADImportError_LoadModelMultiEntry;
					break;

                case CADImportError.cadImportErr_EmptyModel:
					localizedString = PropertyStrings.CADImportError_EmptyModel;
					break;

                // The incremental-reader errors carry a cadIncrErr prefix in the enum and map to
                // entries with an Incr infix.
                case CADImportError.cadIncrErr_InvalidReader:
					localizedString = PropertyStrings.CADImportError_IncrInvalidReader;
					break;
				case CADImportError.cadIncrErr_InvalidParams:
					localizedString = PropertyStrings.CADImportError_IncrInvalidParams;
					break;

                case CADImportError.cadImportErr_MultiProcess:
					localizedString = PropertyStrings.CADImportError_MultiProcess;
					break;
				case CADImportError.cadImportErr_FileVersionTooOld:
					localizedString = PropertyStrings.CADImportError_FileVersionTooOld;
					break;
				case CADImportError.cadImportErr_FileVersionTooNew:
					localizedString = PropertyStrings.CADImportError_FileVersionTooNew;
					break;
				case CADImportError.cadImportErr_BadDataFilterResultedInEmptyModel:
					localizedString = PropertyStrings.CADImportError_BadDataFilterResultedInEmptyModel;
					break;
                // Any error without a case leaves here with an empty string rather than reaching
                // the return after the switch.
                default:
					return string.Empty;
			}
			return localizedString;
		}

        public static string GetLocalizationKey(this LengthAndAngleToleranceClass toleranceClass)
        {
            // The four general tolerance classes map to Strings entries ending in _ToleranceClass.
            // With no default, unlisted classes return empty after the switch.
            switch (toleranceClass)
            {
                case LengthAndAngleToleranceClass.Fine:
                    return Strings.Fine_ToleranceClass;

                case LengthAndAngleToleranceClass.Medium:
                    return Strings.Medium_ToleranceClass;

                case LengthAndAngleToleranceClass.Coarse:
                    return Strings.Coarse_ToleranceClass;

                case LengthAndAngleToleranceClass.VeryCoarse:
                    return Strings.VeryCoarse_ToleranceClass;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this FormAndPositionToleranceClass toleranceClass)
        {
            // The three lettered classes map to Strings entries named after their letter; any
            // other class reaches the empty return after the switch.
            switch (toleranceClass)
            {
                case FormAndPositionToleranceClass.H:
                    return Strings.H_ToleranceClass;

                case FormAndPositionToleranceClass.K:
                    return Strings.K_ToleranceClass;

                case FormAndPositionToleranceClass.L:
                    return Strings.L_ToleranceClass;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this ToleranceType tableType)
        {
            // Measurement tolerance types and general tolerance types share this switch. RMS uses
            // PropertyStrings.RMS, the same entry as Criteria.Rms. There is no default branch.
            switch (tableType)
            {
                case ToleranceType.GeometryFit:
                    return Strings.Geometry_Fit;

                case ToleranceType.Alignment :
                    return Strings.Alignment;

                case ToleranceType.DriftCheck :
                    return Strings.Drift_Check;

                case ToleranceType.Automeasure:
                    return Strings.Automeasure;

                case ToleranceType.FormFit:
                    return Strings.Form_Fit;

                case ToleranceType.RMS:
                    return PropertyStrings.RMS;

                case ToleranceType.GeneralLinearDimensions:
                    // The general tolerance types all read Strings entries with a
                    // GeneralToleranceType_ prefix, which keeps them apart from the measurement
                    // tolerance labels above.
                    return Strings.GeneralToleranceType_Linear_Dimensions;

                case ToleranceType.GeneralExtRadiusChamferHeights:
                    return Strings.GeneralToleranceType_External_Radius_and_Chamfer_Heights;

                case ToleranceType.GeneralAngularDimensions:
                    return Strings.GeneralToleranceType_Angular_Dimensions;

                case ToleranceType.GeneralStraightnessAndFlatness:
                    return Strings.GeneralToleranceType_Straightness_and_Flatness;

                case ToleranceType.GeneralPerpendicularity :
                    return Strings.GeneralToleranceType_Perpendicularity;

                case ToleranceType.GeneralSymmetry:
                    return Strings.GeneralToleranceType_Symmetry;

                case ToleranceType.GeneralRunOut :
                    return Strings.GeneralToleranceType_Run_out;

            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this eLineScanMode lineScanMode)
        {
            // linear and crossLine map to lowercase-named PropertyStrings entries; any other mode
            // reaches the empty return after the switch.
            switch (lineScanMode)
            {
                case eLineScanMode.linear:
                    return PropertyStrings.linear;
                case eLineScanMode.crossLine:
                    return PropertyStrings.crossLine;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this SignalFilter signalFilter)
        {
            // Medium reads PropertyStrings while Off, Low and High read Strings. With no default,
            // unlisted filters return empty after the switch.
            switch (signalFilter)
            {
                case SignalFilter.Off:
                    return Strings.Off;
                case SignalFilter.Low:
                    return Strings.Low;
                case SignalFilter.Medium:
                    return PropertyStrings.Medium;
                case SignalFilter.High:
                    return Strings.High;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this ToleranceDefinedBy toleranceDefinedBy)
        {
            // User is shown with the general Override entry, as PointOffsetOverride is, and Norm
            // with the ISO_2768 entry.
            switch (toleranceDefinedBy)
            {
                case ToleranceDefinedBy.User:
                    return Strings.Override;

                case ToleranceDefinedBy.Norm:
                    return Strings.ISO_2768;
            }

            return string.Empty;
        }

        public static string GetLocalizationKey(this LiveInstrumentViewModel.ScanOrProbeOption scanOrProbe)
        {
            // Probe and Scan are shown with Probing and Scanning, the same entries SimulationType
            // uses, and NoSelection with No_Selection.
            switch (scanOrProbe)
            {
                case LiveInstrumentViewModel.ScanOrProbeOption.Probe:
                    return Strings.Probing;
                case LiveInstrumentViewModel.ScanOrProbeOption.Scan:
                    return Strings.Scanning;
                case LiveInstrumentViewModel.ScanOrProbeOption.NoSelection:
                    return Strings.No_Selection;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GeometryConstructionBehaviorSettings.RejectOutlierSetting rejectOutliers)
        {
            // Auto, On and Off each map to the general Strings entry of the same name; any other
            // setting returns an empty string.
            switch (rejectOutliers)
            {
                    case GeometryConstructionBehaviorSettings.RejectOutlierSetting.Auto:
                    return Strings.Auto;
                case GeometryConstructionBehaviorSettings.RejectOutlierSetting.On:
                    return Strings.On;
                case GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off:
                    return Strings.Off;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GeometryConstructionBehaviorSettings.SurfaceFilterSetting surfaceFilterMode)
        {
            // Shares Auto, Custom and Off with other mappers, so these labels read the same as the
            // other auto, custom and off choices.
            switch (surfaceFilterMode)
            {
                case GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Auto:
                    return Strings.Auto;
                case GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Custom:
                    return Strings.Custom;
                case GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off:
                    return Strings.Off;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this StopCreationMethod creationMethod)
        {
            // Dynamic and Fixed read entries with a _StopCreationMode suffix, which keeps them
            // apart from other dynamic or fixed labels.
            switch (creationMethod)
            {
                case StopCreationMethod.Dynamic:
                    return Strings.Dynamic_StopCreationMode;
                case StopCreationMethod.Fixed:
                    return Strings.Fixed_StopCreationMode;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this SimulationType simulationType)
        {
            // Perfect has no entry of its own and is shown with the general None entry, while
            // Probing and Scanning share their entries with ScanOrProbeOption.
            switch (simulationType)
            {
                case SimulationType.Probing:
                    return Strings.Probing;
                case SimulationType.Scanning:
                    return Strings.Scanning;
                case SimulationType.Perfect:
                    return Strings.None;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this GDTEvaluationMethods e)
        {
            // Each evaluation method maps to its own XamlStrings entry; any method without a case
            // returns an empty string.
            switch (e)
            {
                case GDTEvaluationMethods.ASME1994:
                    return XamlStrings.Asme1994GdtEvalMethod;
                case GDTEvaluationMethods.ASME2009:
                    return XamlStrings.Asme2009GdtEvalMethod;
                case GDTEvaluationMethods.ASME2018:
                    return XamlStrings.Asme2018GdtEvalMethod;
                case GDTEvaluationMethods.ISO1983:
                    return XamlStrings.Iso1983GdtEvalMethod;
                case GDTEvaluationMethods.ISO2004:
                    return XamlStrings.Iso2004GdtEvalMethod;
                case GDTEvaluationMethods.ISO2012:
                    return XamlStrings.Iso2012GdtEvalMethod;
                case GDTEvaluationMethods.ISO2017:
                    return XamlStrings.Iso2017GdtEvalMethod;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this MetrologyBuilding_Toys.CaliperType e)
        {
            // Free and Straight read Strings, while Offset reads the PropertyStrings.Offset entry.
            switch (e)
            {
                case MetrologyBuilding_Toys.CaliperType.Free:
                    return Strings.Free;
                case MetrologyBuilding_Toys.CaliperType.Offset:
                    return PropertyStrings.Offset;
                case MetrologyBuilding_Toys.CaliperType.Straight:
                    return Strings.Straight;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this ConnectionProtocol e)
        {
            // Every protocol label is a fixed literal rather than a string-class property, so
            // these names are the same under every resource set. Any other protocol returns an
            // empty string.
            switch (e)
            {

                case ConnectionProtocol.COM:
                    return "COM Port";
                case ConnectionProtocol.WiredEthernet :
                    return "Wired Ethernet";
                case ConnectionProtocol.Wireless:
                    return "WiFi";
                case ConnectionProtocol.TCPIP:
                    // TCPIP is shown as the shorter literal "IP", and Wireless as "WiFi".
                    return "IP";
                case ConnectionProtocol.USB :
                    return "USB";
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this MetrologyBuilding_Toys.DimensionPointPlacement dp)
        {
            // Inside and Outside reuse the radial offset mode's entries, and Centered has its own
            // entry.
            switch (dp)
            {
                case MetrologyBuilding_Toys.DimensionPointPlacement.Centered:
                    return PropertyStrings.Centered;
                case MetrologyBuilding_Toys.DimensionPointPlacement.Inside:
                    return PropertyStrings.Inside;
                case MetrologyBuilding_Toys.DimensionPointPlacement.Outside:
                    return PropertyStrings.Outside;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this DynamicDataFieldGroup dynamicDataFieldGroup)
        {
            // The field groups share entries with other mappers: Criteria with Group.Criteria,
            // Statistics with Group.Statistics, and Feature, Nominal and Actual with
            // AdvancedPromptingTarget.
            switch (dynamicDataFieldGroup)
            {
                case DynamicDataFieldGroup.Feature:
                    return Strings.Feature;
                case DynamicDataFieldGroup.Alignment:
                    return Strings.Alignment;
                case DynamicDataFieldGroup.Dimension:
                    return PropertyStrings.Dimension;
                case DynamicDataFieldGroup.Criteria:
                    return Strings.Criteria;
                case DynamicDataFieldGroup.Statistics:
                    return PropertyStrings.Statistics;
                case DynamicDataFieldGroup.Nominal:
                    return Strings.Nominal;
                case DynamicDataFieldGroup.Actual:
                    return Strings.Actual;
                case DynamicDataFieldGroup.ComputedNominal:
                    return Strings.ComputedNominal;
                default:
                    return string.Empty;
            }
        }

        public static string GetLocalizationKey(this CriteriaDataField criteriaDataField)
        {
            // CharacteristicsID reads XamlStrings, and AmountOut uses the Amount_Out entry shared
            // with CriteriaLabel.Delta. Any other field returns an empty string.
            switch (criteriaDataField)
            {
                case CriteriaDataField.Name:
                    return Strings.Name;
                case CriteriaDataField.CharacteristicsID:
                    return XamlStrings.Characteristic_ID;
                case CriteriaDataField.Nominal:
                    return Strings.Nominal;
                case CriteriaDataField.Actual:
                    return Strings.Actual;
                case CriteriaDataField.Deviation:
                    return Strings.Deviation;
                case CriteriaDataField.AmountOut:
                    return PropertyStrings.Amount_Out;
                case CriteriaDataField.Tolerance:
                    return Strings.Tolerance;
                default:
                    return string.Empty;
            }
        }
    }
}
