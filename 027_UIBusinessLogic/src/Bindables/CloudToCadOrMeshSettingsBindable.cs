/*
 * Builds the settings-panel bindings for cloud-to-CAD-or-mesh alignments. Each display property
 * reads its value through Define over the given alignments' behavior settings. It writes changes
 * back through a command that carries the settings objects, a field name and the new value. Enable
 * checks are lambdas that are evaluated again each time, so locking an alignment turns editing off
 * without rebuilding the bindable. The inherited scale controls are overridden only to mark them
 * hidden, and the outlier controls depend on the reject flag and the input bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

public class CloudToCadOrMeshSettingsBindable : AlignmentSettingsBaseBindable
{
    public CloudToCadOrMeshSettingsBindable(IFacade facade, List<Alignment> alignments)
        : base(facade, alignments)
    {
        // Creation order does not matter for DeleteOutliers: its click handler reads
        // OutlierTolerance only when clicked, which is after the constructor has finished.
        RepeatAlignmentCount = CreateRepeatAlignmentCountDisplayProperty(facade, alignments);
        RejectOutliers = CreateRejectOutliersDisplayProperty(facade, alignments);
        OutlierTolerance = CreateOutlierToleranceDisplayProperty(facade, alignments);
        DeleteOutliers = CreateDeleteOutliersDisplayProperty(facade, alignments);
        MaxPointCount = CreateMaxPointCountDisplayProperty(facade, alignments);
        MakeColoredCloud = MakeColoredCloudDisplayProperty(facade, alignments);

        // Surface offset is read and written through a per-alignment adapter, and the lambda gives
        // the helper the same unlocked test that the other properties use.
        SurfaceOffsetLengthValue = DisplayPropertyCreationHelper.GetSurfaceOffsetLengthValue(facade,
            alignments.Select(SurfaceOffsetAdapter<Alignment>.CloudToCadOrMeshSurfaceOffsetAdapter),
            () => alignments.All(t => t.Locked is false));

        // EnabledCheck is set again after the helper returns, so the offset field can be edited
        // only while every alignment is unlocked.
        SurfaceOffsetLengthValue.EnabledCheck = () => alignments.All(a => a.Locked is false);
    }

    /// <summary>
    /// The numbers 10 to 15 order the fit settings within Group.FitSettings, from the iteration
    /// count down to the surface offset.
    /// </summary>
    [Property(Group.FitSettings, true, 10, "UpDownLabelLeft")]
    public IntIterator RepeatAlignmentCount { get; }

    [Property(Group.FitSettings, true, 11, "TextEntryLabelLeft")]
    public IntValue MaxPointCount { get; }

    [Property(Group.FitSettings, true, 12, "BoolEntryLabelLeft")]
    public BoolValue RejectOutliers { get; }

    [Property(Group.FitSettings, true, 13, "TextEntryLabelLeft")]
    public LengthValue OutlierTolerance { get; }

    [Property(Group.FitSettings, true, 14, "ButtonNoLabel", Intersectable = false)]
    public ButtonValue DeleteOutliers { get; }

    [Property(Group.FitSettings, true, 15, "TextEntryLabelLeft")]
    public LengthValue SurfaceOffsetLengthValue { get; }

    [Property(Group.Colorization, true, 1, "BoolEntryLabelLeft", Hide = true)]
    public BoolValue MakeColoredCloud { get; }


    /// <summary>
    /// This override is here only to attach a hidden attribute in Group.None; the value still comes
    /// from the base.
    /// </summary>
    [Property(Group.None, true, 1000, null, Hide = true)]
    public override BoolValue VaryScale => base.VaryScale;

    [Property(Group.None, true, 1000, null, Hide = true)]
    public override ButtonValue ResetScale => base.ResetScale;


    private IntIterator CreateRepeatAlignmentCountDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // The underlying IntValue has MinValue 1. Its DataSource uses an "as" cast, so an
        // alignment whose behavior is of another type gives null here instead of throwing, while
        // the command casts directly.
        var baseProperty = new IntValue(
            () => facade,
            () => PropertyStrings.Max_Iterations,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => alignments.Define(a => (a.Behavior as AlignmentCloudToCADOrMesh)?.TypedSettings.RepeatAlignmentCount),
            MinValue = 1,
            CommandWhenChanged = value => new SetPropertyOrFieldCommand(facade, alignments.Select(
                alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings), "RepeatAlignmentCount", value, alignments),
            EnabledCheck = () => alignments.All(a => a.Locked is false)
        };

        // The iterator wraps the base value, and its step callback builds the same
        // RepeatAlignmentCount command and runs Do() at once instead of returning the command.
        return new IntIterator(
            () => facade,
            baseProperty,
            value => new SetPropertyOrFieldCommand(facade, alignments.Select(
                alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings), "RepeatAlignmentCount", value, alignments).Do());
    }

    private BoolValue CreateRejectOutliersDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // Writes go to Behavior.Settings by the field name "RejectOutliers". That string must
        // match the field on the settings type that the DataSource reads.
        return new BoolValue(
            () => PropertyStrings.Reject_Outliers,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => alignments.Define(a => (a.Behavior as AlignmentCloudToCADOrMesh)?.TypedSettings.RejectOutliers),
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(facade, alignments.Select(
                alignment => alignment.Behavior.Settings), "RejectOutliers", val, alignments),
            EnabledCheck = () => alignments.All(a => a.Locked is false)
        };
    }


    private LengthValue CreateOutlierToleranceDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // Tolerance can be edited only when Define over RejectOutliers yields true and no
        // alignment is locked. MinValue 0 allows a tolerance of zero but not a negative one.
        return new LengthValue(
            () => facade,
            () => Strings.OutlierThreshold,
            DisplayPropertyTooltip.None)
        {
            EnabledCheck = () => alignments.Define(alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings.RejectOutliers)
                                 && alignments.All(a => a.Locked is false),
            DataSource = () => alignments.Define(alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings.RejectOutliersTolerance),
            MinValue = 0,
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(facade, alignments.Select(
                alignment => alignment.Behavior.Settings), "RejectOutliersTolerance", val, alignments)
        };
    }

    private ButtonValue CreateDeleteOutliersDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // The button is visible only when fewer than two alignments are bound, so outlier deletion
        // works on a single alignment.
        return new ButtonValue(null, () => Strings.Delete_Outliers, DisplayPropertyTooltip.None, HorizontalAlignment.Right)
        {
            EnabledCheck = () =>
            {
                // Enablement needs an input bucket with at least one child, and it tests IsFrozen
                // rather than the Locked flag used elsewhere.
                var inputBucket = alignments.Define(align => align.GetActualInputBucket());
                return inputBucket is not null && inputBucket.Children.Count > 0 && alignments.All(align => !align.IsFrozen);
            },
            VisibilityCheck = () => alignments.Count < 2,
            Data = () => alignments,
            OnUserClicked = () =>
            {
                // The dialog receives OutlierTolerance.BuildingValue, the value the tolerance
                // property is building when the button is clicked.
                new EditDeleteOutlierToleranceViewModel(facade, alignments.Select(a => a as IDeleteOutlierPoints).ToList(),
                    OutlierTolerance.BuildingValue).Show();
                // Returning null means the click produces no command to execute.
                return null;
            }
        };
    }

    private IntValue CreateMaxPointCountDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // MinValue 0 admits zero as a point count; the value is written by the field name
        // "MaxPointCount".
        return new IntValue(
            () => facade,
            () => PropertyStrings.Max_Point_Count,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => alignments.Define(alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings.MaxPointCount),
            MinValue = 0,
            CommandWhenChanged = val => new SetPropertyOrFieldCommand(facade, alignments.Select(
                alignment => alignment.Behavior.Settings), "MaxPointCount", val, alignments),
            EnabledCheck = () => alignments.All(a => a.Locked is false)
        };
    }

    private BoolValue MakeColoredCloudDisplayProperty(IFacade facade, List<Alignment> alignments)
    {
        // Unlike the other settings, a change here runs CreateColoredCloudCommand with the
        // alignments and the new flag instead of a plain field setter.
        return new BoolValue(
            () => Strings.Create_Error_Cloud,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => alignments.Define(alignment => ((AlignmentCloudToCADOrMesh)alignment.Behavior).TypedSettings.MakeColoredCloud),
            CommandWhenChanged = val => new CreateColoredCloudCommand(facade, alignments, val),
            EnabledCheck = () => alignments.All(a => a.Locked is false)
        };
    }
}
