/*
 * Builds the property-panel rows for one comparison object's settings. Each row is a display
 * property that reads its value from the shared ComparisonSettings through a lambda and produces a
 * command through the facade when the user edits it. Each row also has an enabled check, and all
 * but the outlier threshold turn off only while the comparison is Locked. All lambdas read
 * Settings and the toy when the panel asks, not when the rows are built, so visibility and enabled
 * state follow the current output mode and lock after a refresh. The constructor stores the
 * settings first and then calls one factory per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    /// <summary>
    /// Every public row is created once in the constructor and never replaced, so the rows live as
    /// long as the view model and keep referring to the same toy and settings.
    /// </summary>
    public class ComparisonSettingsViewModel : RefreshableVmBase
    {
        /// <summary>
        /// Holds every defined OutputMode value, computed once per instance, and serves as both the
        /// option list and the lookup list for the current selection. If DesiredOutput held an
        /// undefined value, FirstOrDefault would find no match and return default(OutputMode), the
        /// value 0.
        /// </summary>
        private List<ComparisonSettings.OutputMode> GetOutputModes { get; } = Enum.GetValues(typeof(ComparisonSettings.OutputMode)).Cast<ComparisonSettings.OutputMode>().ToList();
        
        /// <summary>
        /// Works the same way as the output-mode list, but for ProjectionMode, which feeds the
        /// projection row.
        /// </summary>
        private List<ComparisonSettings.ProjectionMode> GetProjectionModes { get; } = Enum.GetValues(typeof(ComparisonSettings.ProjectionMode)).Cast<ComparisonSettings.ProjectionMode>().ToList();

        public ComparisonSettingsViewModel(IFacade facade, ComparisonToy toy)
        {
            // Settings is assigned before any factory runs, because every row lambda reads this
            // stored instance rather than reading toy.Settings again.
            Settings = toy.Settings;

        #region Standard Properties

            OutputMode = CreateOutputModeDisplayProperty(facade, toy);

            DesiredProjectiontMode = CreateProjectionModeDisplayProperty(facade, toy);

            // Unlike the other rows, the surface offset comes from a shared helper. It passes the
            // toy as a sequence from YieldList, mapped through the comparison surface-offset
            // adapter, and disables the row while the toy is Locked.
            SurfaceOffsetLengthValue = DisplayPropertyCreationHelper.GetSurfaceOffsetLengthValue(facade, toy.YieldList().Select(SurfaceOffsetAdapter<ComparisonToy>.ComparisonSurfaceOffsetAdapter), () => !toy.Locked);

            MeshMaxEdgeLength = CreateMeshMaxEdgeLengthDisplayProperty(facade, toy);

            MaxPointCount = CreateMaxPointCountDisplayProperty(facade, toy);

            MaxVectorCount = CreateMaxVectorCountDisplayProperty(facade, toy);

            IgnoreEdgeProjections = CreateIgnoreEdgeProjectionsDisplayProperty(facade, toy);

            RejectOutliers = CreateRejectOutliersDisplayProperty(facade, toy);

            OutlierRejectionThreshold = CreateOutlierRejectionThresholdDisplayProperty(facade, toy);

            UseXDisplay = CreateUseXDisplayProperty(facade, toy);

            UseYDisplay = CreateUseYDisplayProperty(facade, toy);

            UseZDisplay = CreateUseZDisplayProperty(facade, toy);

            ReverseErrors = CreateReverseErrorsDisplayProperty(facade, toy);
        #endregion
        }

        private ComparisonSettings Settings { get; }

        [Property(Group.None, true, 10, "SelectableValueLabelLeft")]
        public SelectableValue<ComparisonSettings.OutputMode> OutputMode { get; }

	#pragma warning disable RCS1213 // Remove unused member declaration.
        private SelectableValue<ComparisonSettings.OutputMode> CreateOutputModeDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
	#pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // The option list is the full enum list. The current selection is looked up from
            // Settings.DesiredOutput each time it is read, and each option is shown as the
            // translated text of its localization key.
            SelectableValue<ComparisonSettings.OutputMode> outputModesDisplayProperty = new(
                false, () => GetOutputModes, () => GetOutputModes.FirstOrDefault(m => m == Settings.DesiredOutput), () => Strings.Output, DisplayPropertyTooltip.None, null, m => m.GetLocalizationKey().Translate());

            // CurrentSelection is read when the command is built, so the command carries the newly
            // chosen mode. The toy is passed as a one-element collection.
            outputModesDisplayProperty.OnUserChanged = () => new SetComparisonDesiredOutputModeCommand(facade, [comparisonToy], outputModesDisplayProperty.CurrentSelection);

            // Changing the output mode also changes which of the projection, mesh-edge and
            // vector-count rows are visible, because their visibility checks compare against
            // Settings.DesiredOutput.
            outputModesDisplayProperty.EnabledCheck = () => !comparisonToy.Locked;

            return outputModesDisplayProperty;
        }

        [Property(Group.None, true, 15, "SelectableValueLabelLeft")]
        public SelectableValue<ComparisonSettings.ProjectionMode> DesiredProjectiontMode { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        /// <summary>
        /// Mirrors the output-mode factory, with a projection-specific command and a visibility
        /// check.
        /// </summary>
        private SelectableValue<ComparisonSettings.ProjectionMode> CreateProjectionModeDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            SelectableValue<ComparisonSettings.ProjectionMode> projectionModeDisplayProperty = new(
                false, () => GetProjectionModes, () => GetProjectionModes.FirstOrDefault(m => m == Settings.DesiredProjectionMode), () => Strings.Projection_Mode, DisplayPropertyTooltip.None, null, m => m.GetLocalizationKey().Translate());

            // The selection is read when the user changes it, so the command receives the new
            // projection mode.
            projectionModeDisplayProperty.OnUserChanged = () => new SetComparisonDesiredProjectionModeCommand(facade, [comparisonToy], projectionModeDisplayProperty.CurrentSelection);

            // The projection mode only matters for the distance (error cloud) output, so the row is hidden for the
            // vector and colour modes. Settings is read at check time, so the row appears as soon
            // as the output mode changes and the panel refreshes.
            projectionModeDisplayProperty.VisibilityCheck =  () => Settings.DesiredOutput == ComparisonSettings.OutputMode.Cloud;
            
            projectionModeDisplayProperty.EnabledCheck = () => !comparisonToy.Locked;

            return projectionModeDisplayProperty;
        }

        [Property(Group.None, true, 30, "TextEntryLabelLeft")]
        public LengthValue SurfaceOffsetLengthValue { get; }


        [Property(Group.None, true, 40, "TextEntryLabelLeft")]
        public LengthValue MeshMaxEdgeLength { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private LengthValue CreateMeshMaxEdgeLengthDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // The DataSource lambda reads Settings.MeshMaxEdgeLength on each refresh, so the row
            // shows the stored value rather than a copy taken at build time.
            LengthValue meshMaxEdgeLength = new(() => facade, () => PropertyStrings.Color_Mesh_Max_Edge)
            {
                DataSource = () => Settings.MeshMaxEdgeLength
            };

            // The generic command writes BuildingValue, the value the user just entered, into the
            // ComparisonSettings member named by nameof. Using nameof keeps that string tied to
            // the property if it is renamed. The toy goes in the final argument.
            meshMaxEdgeLength.OnUserChanged = () => new SetPropertyOrFieldCommand(facade, [Settings], nameof(ComparisonSettings.MeshMaxEdgeLength), meshMaxEdgeLength.BuildingValue, [comparisonToy]);

            // The edge length only drives the colour-map mesh, so the row shows only when the
            // output is the colour-map Mesh.
            meshMaxEdgeLength.VisibilityCheck = () => Settings.DesiredOutput == ComparisonSettings.OutputMode.Mesh;

            meshMaxEdgeLength.EnabledCheck = () => !comparisonToy.Locked;

            return meshMaxEdgeLength;
        }

        [Property(Group.None, true, 50, "TextEntryLabelLeft")]
        public IntValue MaxPointCount { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        /// <summary>
        /// This row has no visibility check, so it appears in every output mode.
        /// </summary>
        private IntValue CreateMaxPointCountDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // CommandWhenChanged receives the entered value as its parameter instead of reading
            // BuildingValue. MinValue = 0 sets zero as the lower bound for the count.
            return new IntValue(() => facade, () => PropertyStrings.Max_Point_Count)
            {
                DataSource = () => Settings.MaxPointCount,
                CommandWhenChanged = val => new SetPropertyOrFieldCommand(facade, [Settings], nameof(ComparisonSettings.MaxPointCount), val, [comparisonToy]),
                EnabledCheck = () => !comparisonToy.Locked,
                MinValue = 0
            };
        }

        [Property(Group.None, true, 55, "TextEntryLabelLeft")]
        public IntValue MaxVectorCount { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private IntValue CreateMaxVectorCountDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // The row is visible only while the output is VectorGroup. For example, switching the
            // output to Mesh hides this row and shows the mesh edge length row instead.
            IntValue maxVectorCount = new(() => facade, () => Strings.MaxVectorCount)
            {
                DataSource = () => Settings.MaxVectorCount,
                VisibilityCheck = () => Settings.DesiredOutput == ComparisonSettings.OutputMode.VectorGroup,
            };

            // The command writes BuildingValue into MaxVectorCount through the same generic
            // member-setting command used by the mesh and outlier rows.
            maxVectorCount.OnUserChanged = () => new SetPropertyOrFieldCommand(facade, [Settings], nameof(ComparisonSettings.MaxVectorCount), maxVectorCount.BuildingValue, [comparisonToy]);

            // This has the same lower bound as the point-count row, but it is set after
            // construction instead of in the initializer.
            maxVectorCount.MinValue = 0;

            maxVectorCount.EnabledCheck = () => !comparisonToy.Locked;

            return maxVectorCount;
        }

        [Property(Group.None, true, 60, "BoolEntryLabelLeft")]
        public BoolValue IgnoreEdgeProjections { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateIgnoreEdgeProjectionsDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // This is one of only two boolean rows given a specific tooltip. The other flag rows
            // either use DisplayPropertyTooltip.None or use the constructor that takes no tooltip
            // argument.
            BoolValue ignoreEdgeProjectionsDisplayProperty = new(() => PropertyStrings.Ignore_Edge_Projections, DisplayPropertyTooltip.IgnoreEdgeProjections)
            {
                DataSource = () => Settings.IgnoreEdgeProjections
            };

            // The line break only wraps the argument list. The command writes
            // IgnoreEdgeProjections on Settings in the same way as the other generic setters.
            ignoreEdgeProjectionsDisplayProperty.OnUserChanged = () => new SetPropertyOrFieldCommand(facade, [Settings],
                nameof(ComparisonSettings.IgnoreEdgeProjections), ignoreEdgeProjectionsDisplayProperty.BuildingValue, [comparisonToy]);

            ignoreEdgeProjectionsDisplayProperty.EnabledCheck = () => !comparisonToy.Locked;

            return ignoreEdgeProjectionsDisplayProperty;
        }

        [Property(Group.None, true, 65, "BoolEntryLabelLeft")]
        public BoolValue RejectOutliers { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateRejectOutliersDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // This flag controls the threshold row below it. Its EnabledCheck reads
            // Settings.RejectOutliers, so toggling this box enables or disables that row on the
            // next refresh.
            BoolValue rejectOutliers = new(() => PropertyStrings.Reject_Outliers)
            {
                DataSource = () => Settings.RejectOutliers
            };

            rejectOutliers.OnUserChanged = () => new SetPropertyOrFieldCommand(facade, [Settings],
                nameof(ComparisonSettings.RejectOutliers), rejectOutliers.BuildingValue, [comparisonToy]);

            rejectOutliers.EnabledCheck = () => !comparisonToy.Locked;

            return rejectOutliers;
        }

        [Property(Group.None, true, 70, "TextEntryLabelLeft")]
        public LengthValue OutlierRejectionThreshold { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        /// <summary>
        /// This is the only row whose enabled state depends on another setting as well as the lock.
        /// </summary>
        private LengthValue CreateOutlierRejectionThresholdDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // The row's label and field say threshold, but it reads and writes
            // OutlierRejectionTolerance. It is enabled only when both conditions hold. For
            // example, with RejectOutliers false and the toy unlocked, the row is still disabled,
            // and with RejectOutliers true and the toy Locked it is also disabled.
            LengthValue outlierRejectionThreshold = new(() => facade, () => Strings.OutlierThreshold)
            {
                DataSource = () => Settings.OutlierRejectionTolerance,
                EnabledCheck = () => Settings.RejectOutliers && !comparisonToy.Locked,
                MinValue = 0
            };

            // The command names OutlierRejectionTolerance, the same member the DataSource reads,
            // so edits and display stay on one field.
            outlierRejectionThreshold.OnUserChanged = () => new SetPropertyOrFieldCommand(facade, [Settings], nameof(ComparisonSettings.OutlierRejectionTolerance), outlierRejectionThreshold.BuildingValue, [comparisonToy]);

            return outlierRejectionThreshold;
        }

        /// <summary>
        /// The X, Y and Z rows all carry order 75 and the XyzTemplate composite, which groups them
        /// as one composite row.
        /// </summary>
        [Property(Group.None, true, 75, Composite = CompositeGroup.XyzTemplate)]
        public BoolValue UseXDisplay { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateUseXDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // The label is the enum member name from ToString, not a translated string, so it does
            // not change with the UI language.
            BoolValue useXDisplay = new(() => NVector3.Component.X.ToString(), DisplayPropertyTooltip.None)
            {
                DataSource = () => Settings.UseX
            };

            // Component flags use a dedicated command that is given the component and the new
            // value, rather than the generic member setter.
            useXDisplay.OnUserChanged = () => new SetComparisonComponentCommand(facade, [comparisonToy], useXDisplay.BuildingValue, NVector3.Component.X);

            useXDisplay.EnabledCheck = () => !comparisonToy.Locked;

            return useXDisplay;
        }

        [Property(Group.None, true, 75, Composite = CompositeGroup.XyzTemplate)]
        public BoolValue UseYDisplay { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateUseYDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // This is identical to the X row except for the component, which is used both for the
            // label and for the command.
            BoolValue useYDisplay = new(() => NVector3.Component.Y.ToString(), DisplayPropertyTooltip.None)
            {
                DataSource = () => Settings.UseY
            };

            // The Y component is passed so the shared component command knows which flag to set.
            useYDisplay.OnUserChanged = () => new SetComparisonComponentCommand(facade, [comparisonToy], useYDisplay.BuildingValue, NVector3.Component.Y);

            useYDisplay.EnabledCheck = () => !comparisonToy.Locked;

            return useYDisplay;
        }

        [Property(Group.None, true, 75, Composite = CompositeGroup.XyzTemplate)]
        public BoolValue UseZDisplay { get; }

    #pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateUseZDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
    #pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // This is the Z counterpart of the X and Y rows, sharing the same composite template
            // and lock rule.
            BoolValue useZDisplay = new(() => NVector3.Component.Z.ToString(), DisplayPropertyTooltip.None)
            {
                DataSource = () => Settings.UseZ
            };

            // The Z component is passed to the shared component command, paired with the value
            // just entered.
            useZDisplay.OnUserChanged = () => new SetComparisonComponentCommand(facade, [comparisonToy], useZDisplay.BuildingValue, NVector3.Component.Z);

            useZDisplay.EnabledCheck = () => !comparisonToy.Locked;

            return useZDisplay;
        }
    
        [Property(Group.None, true, 80, "BoolEntryLabelLeft")]
        public BoolValue ReverseErrors { get; }

	#pragma warning disable RCS1213 // Remove unused member declaration.
        private BoolValue CreateReverseErrorsDisplayProperty(IFacade facade, ComparisonToy comparisonToy)
	#pragma warning restore RCS1213 // Remove unused member declaration.
        {
            // This is read from Settings.ReverseErrors on each refresh, like the other flags.
            BoolValue reverseErrors = new(() => PropertyStrings.Reverse_Errors)
            {
                DataSource = () => Settings.ReverseErrors
            };

            // Reversing errors goes through its own command on the toy instead of the generic
            // member setter on Settings.
            reverseErrors.OnUserChanged = () => new SetReverseErrorsOnComparisonCommand(facade, [comparisonToy], reverseErrors.BuildingValue);

            reverseErrors.EnabledCheck = () => !comparisonToy.Locked;

            return reverseErrors;
        }
    }
}
