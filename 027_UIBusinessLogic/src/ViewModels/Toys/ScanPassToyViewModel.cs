/*
 * Builds the property-panel view model for a scan pass toy. It covers read-only facts, raw and
 * filtered metadata flags, scanline (stripe) filter settings and two action buttons. CommonInit
 * creates every display object with lambdas that read Toy when they are queried, so values follow
 * the toy's current state without being rebuilt. CommonInit runs from the public constructor and
 * again after a facade is assigned; the serialization constructor creates none of these objects.
 * Edits do not change the toy directly: each editable value returns a command object built from
 * the new value.
 */
using System;
using System.Collections.Generic;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

using UI.BusinessLogic.Bindables;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("ScanPassToyViewModel", 0)]
public class ScanPassToyViewModel : ToyViewModel<ScanPassToy>
{
    /// <summary>
    /// VisibilityState.ALL is passed to the base class before CommonInit builds the display
    /// objects. CommonInit needs Toy to be set at that point.
    /// </summary>
    public ScanPassToyViewModel(ScanPassToy toy, IFacade facade)
        : base(toy, facade, UI.Interfaces.Data.VisibilityState.ALL)
    {
        CommonInit();
    }

    /// <summary>
    /// The base class is notified first, then CommonInit replaces every display object with new
    /// instances. This matters because LoadStripeFilterPresetBindable receives Facade as a value
    /// rather than through a lambda, so only a rebuild picks up the newly assigned facade.
    /// </summary>
    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();

        CommonInit();
    }

    /// <summary>
    /// Builds no display objects, so every display property stays null until OnFacadeAssigned calls
    /// CommonInit.
    /// </summary>
    protected ScanPassToyViewModel(BlurSerializer s) : base(s)
    {
    }

    //**************************************************************************************************
    private void CommonInit()
    {
        _isSimulatedDisplay = new BoolValue(() => PropertyStrings.Simulated, DisplayPropertyTooltip.IsSimulatedTooltip)
        {
            DataSource = () => Toy.Simulated,
        };

        // Probing is inferred from the planar offset rather than from a flag. For example, a
        // PlanarOffset of 0 shows "not probed", while 0.5 shows "probed".
        _isProbedDisplay = new BoolValue(() => PropertyStrings.Probed, DisplayPropertyTooltip.IsProbedTooltip)
        {
            DataSource = () => Toy.PlanarOffset > 0,
        };

        // The final true argument is also passed to the other LengthValue, TextValue and IntValue
        // rows that are created without edit commands. The stripe filter rows omit it.
        _planarOffsetDisplay = new LengthValue(() => Facade, () => Localization.Strings.Planar_Offset, DisplayPropertyTooltip.PlanarOffsetTooltip, true)
        {
            DataSource = () => Toy.PlanarOffset,
            VisibilityCheck = () => Toy.PlanarOffset > 0
        };

        // The radial offset row is shown under the same PlanarOffset > 0 condition as the planar
        // offset row, not based on RadialOffset.
        _radialOffsetDisplay = new LengthValue(() => Facade, () => Localization.Strings.Radial_Offset, DisplayPropertyTooltip.RadialOffsetTooltip, true)
        {
            DataSource = () => Toy.RadialOffset,
            VisibilityCheck = () => Toy.PlanarOffset > 0
        };

        // HasFlag tests a single CloudMetadata bit on the raw metadata, so other set bits do not
        // affect the result.
        _hasScanlinesDisplay = new BoolValue(() => PropertyStrings.Scan_Lines, DisplayPropertyTooltip.HasScanlinesMetadataTooltip)
        {
            DataSource = () => Toy.RawMetadata.HasFlag(CloudMetadata.ScanLines)
        };

        _instNameDisplay = new TextValue(() => Facade, () => "Inst Name", DisplayPropertyTooltip.None, true)
        {
            DataSource = () => Toy.Instrument.Name
        };

        // The timestamp is formatted with the current culture each time it is read, so the text
        // follows the user's culture at display time.
        _timestampDisplay = new TextValue(() => Facade, () => PropertyStrings.Measurement_Time, DisplayPropertyTooltip.TimestampTooltip, true)
        {
            DataSource = () => Toy.Timestamp.ToString(System.Globalization.CultureInfo.CurrentCulture)
        };

        // The raw metadata rows below read RawPointCount and RawMetadata. The filtered rows
        // further down read PointCount and FilteredMetadata.
        _rawMetadataContainer = new ContainerDetail()
        {
            IsExpanded = true,
            HeaderString = () => PropertyStrings.RawMetadata
        };

        _rawPointCountDisplay = new IntValue(() => Facade, () => Localization.Strings.Points, DisplayPropertyTooltip.RawScanPassPointCountTooltip, true)
        {
            DataSource = () => Toy.RawPointCount
        };

        _rawHasIntensitiesDisplay = new BoolValue(() => PropertyStrings.Intensities, DisplayPropertyTooltip.HasIntensitiesMetadataTooltip)
        {
            DataSource = () => Toy.RawMetadata.HasFlag(CloudMetadata.Intensities)
        };

        _rawHasQualitiesDisplay = new BoolValue(() => PropertyStrings.Qualities, DisplayPropertyTooltip.HasQualitiesMetadataTooltip)
        {
            DataSource = () => Toy.RawMetadata.HasFlag(CloudMetadata.Qualities)
        };

        _rawHasBoundariesDisplay = new BoolValue(() => Localization.Strings.Boundaries, DisplayPropertyTooltip.HasBoundariesMetadataTooltip)
        {
            DataSource = () => Toy.RawMetadata.HasFlag(CloudMetadata.Boundaries)
        };

        // The filtered metadata block is shown only when the toy reports that it should have
        // filtered data. The raw block has no visibility condition.
        _metadataContainer = new ContainerDetail()
        {
            IsExpanded = true,
            HeaderString = () => PropertyStrings.Metadata,
            IsVisible = () => Toy.ShouldHaveFilteredData,
        };

        _pointCountDisplay = new IntValue(() => Facade, () => Localization.Strings.Points, DisplayPropertyTooltip.ScanPassPointCountTooltip, true)
        {
            DataSource = () => Toy.PointCount
        };

        _filteredHasIntensitiesDisplay = new BoolValue(() => PropertyStrings.Intensities, DisplayPropertyTooltip.HasIntensitiesMetadataTooltip)
        {
            DataSource = () => Toy.FilteredMetadata.HasFlag(CloudMetadata.Intensities)
        };

        _filteredHasQualitiesDisplay = new BoolValue(() => PropertyStrings.Qualities, DisplayPropertyTooltip.HasQualitiesMetadataTooltip)
        {
            DataSource = () => Toy.FilteredMetadata.HasFlag(CloudMetadata.Qualities)
        };

        _filteredHasBoundariesDisplay = new BoolValue(() => Localization.Strings.Boundaries, DisplayPropertyTooltip.HasBoundariesMetadataTooltip)
        {
            DataSource = () => Toy.FilteredMetadata.HasFlag(CloudMetadata.Boundaries)
        };

        // The whole scanline filtering group is visible only while a stripe filter configuration
        // exists. The setting rows below depend on that.
        ScanlineFilteringContainer = new ContainerDetail()
        {
            IsExpanded = true,
            HeaderString = () => PropertyStrings.ScanlineFiltering,
            IsVisible = () => Toy.StripeFilterConfiguration is not null,
        };

        // The preset loader gets a one-element list holding this toy, and it takes Facade's value
        // at the moment CommonInit runs.
        LoadStripeFilterPresetBindable = new LoadStripeFilterPresetBindable(Facade, IEnumerableExtensions.YieldList(Toy));

        // Toggling the filter returns a ToggleStripeFilteringCommand for this toy. The only
        // exception is the legacy-data path below, which can cancel the change. Editing is allowed
        // only while the toy is unlocked and done measuring.
        StripeFilterEnabledDisplay = new BoolValue(() => Localization.Strings.On, DisplayPropertyTooltip.FilterMeltaRio)
        {
            DataSource = () => Toy.StripeFilterEnabled,
            CommandWhenChanged = (val) =>
            {
                // The warning check applies only when filtering is being switched on for legacy
                // data that carries raw instrument data. Switching it off always goes straight to
                // the command.
                if (val && Toy.IsLegacyDataWithRawInstData)
                {
                    if (Facade.NotifyUserOfLegacyScanPassRefiltering)
                    {
                        // The flag is cleared before the dialog opens, so the warning is not shown
                        // again even if the user declines.
                        Facade.NotifyUserOfLegacyScanPassRefiltering = false; // Never let this message appear twice unless you open a new session with the legacy file.

                        // The dialog defaults to No. Any result other than Yes, including a
                        // dismissed dialog, counts as a refusal.
                        if (Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox
                        {
                            Title = CommandStrings.ConfirmAction,
                            Header = Localization.Strings.StripeFilterSettingsNotAvailable,
                            Message = Localization.Strings.LegacyDataFilterEnableWarning,
                            IconResource = "ExclamationIconForDialog",
                            RightButton = UI.Interfaces.Dialogs.DialogButton.No,
                            LeftButton = UI.Interfaces.Dialogs.DialogButton.Yes,
                            DefaultButton = UI.Interfaces.Dialogs.DialogButton.No,
                            Location = GarsaliaMessageBox.StartupLocation.Default,
                        }) is not Interfaces.Dialogs.DialogButton.Yes)
                        {
                            // On refusal, the checkbox is put back to off so the display matches
                            // the unchanged toy state.
                            StripeFilterEnabledDisplay.DisplayValue = false;

                            // Returning null means no command is produced, so the toggle has no
                            // effect on the toy.
                            return null;
                        }
                    }
                }

                // This point is reached when switching off, when the data is not legacy, when the
                // warning was already shown, or when the user confirmed with Yes.
                return new ToggleStripeFilteringCommand(Facade, [Toy], val);
            },
            EnabledCheck = () => Toy.Locked == false && Toy.DoneMeasuring,
        };

        // Each stripe setting rebuilds a whole configuration, copying the three other fields from
        // the current one and substituting the edited value. The constructor is positional: max
        // deviation, max point spacing, hole size, angle. For example, setting max deviation to
        // 0.2 keeps the existing spacing, hole size and angle. The ?? 0 only covers reading; the
        // change lambda dereferences StripeFilterConfiguration directly, so it requires a
        // configuration to exist.
        StripeMaxDeviationDisplay = new LengthValue(() => Facade, () => PropertyStrings.MaxDeviation, DisplayPropertyTooltip.StripeMaxDeviation)
        {
            DataSource = () => Toy.StripeFilterConfiguration?.MaxDeviation ?? 0,
            CommandWhenChanged = (val) => new ChangeStripeFilterSettingCommand(Facade, IEnumerableExtensions.YieldList(Toy), new ICloudOperations.StripeFilterConfiguration(
                val,
                Toy.StripeFilterConfiguration.MaxPointSpacing,
                Toy.StripeFilterConfiguration.HoleSize,
                Toy.StripeFilterConfiguration.AngleFilter)),
            EnabledCheck = () => Toy.Locked == false && Toy.DoneMeasuring,
            MinValue = 0,
        };

        // Same copy-and-replace pattern as the other stripe settings, with the new value in the
        // second (point spacing) position. The value must not be below 0.
        StripeMaxPointSpacingDisplay = new LengthValue(() => Facade, () => Localization.Strings.StripeMaxPtSpacing, DisplayPropertyTooltip.StripeMaxPtSpacing)
        {
            DataSource = () => Toy.StripeFilterConfiguration?.MaxPointSpacing ?? 0,
            CommandWhenChanged = (val) => new ChangeStripeFilterSettingCommand(Facade, IEnumerableExtensions.YieldList(Toy), new ICloudOperations.StripeFilterConfiguration(
                Toy.StripeFilterConfiguration.MaxDeviation,
                val,
                Toy.StripeFilterConfiguration.HoleSize,
                Toy.StripeFilterConfiguration.AngleFilter)),
            EnabledCheck = () => Toy.Locked == false && Toy.DoneMeasuring,
            MinValue = 0,
        };

        // The new value goes into the third (hole size) position. The other three fields are
        // copied from the current configuration.
        StripeMinHoleSizeDisplay = new LengthValue(() => Facade, () => Localization.Strings.MinimumHoleSize, DisplayPropertyTooltip.MinimumStripeHoleSize)
        {
            DataSource = () => Toy.StripeFilterConfiguration?.HoleSize ?? 0,
            CommandWhenChanged = (val) => new ChangeStripeFilterSettingCommand(Facade, IEnumerableExtensions.YieldList(Toy), new ICloudOperations.StripeFilterConfiguration(
                Toy.StripeFilterConfiguration.MaxDeviation,
                Toy.StripeFilterConfiguration.MaxPointSpacing,
                val,
                Toy.StripeFilterConfiguration.AngleFilter)),
            
            EnabledCheck = () => Toy.Locked == false && Toy.DoneMeasuring,
            MinValue = 0,
        };

        // The angle is limited to the range 0 to 90 and is placed in the fourth position of the
        // configuration.
        StripeAngleFilterDisplay = new AngleValue(() => Facade, () => Localization.Strings.MaxAcceptanceAngle, DisplayPropertyTooltip.StripeFilterAngle)
        {
            DataSource = () => Toy.StripeFilterConfiguration?.AngleFilter ?? 0,
            CommandWhenChanged = (val) => new ChangeStripeFilterSettingCommand(Facade, IEnumerableExtensions.YieldList(Toy), new ICloudOperations.StripeFilterConfiguration(
                Toy.StripeFilterConfiguration.MaxDeviation,
                Toy.StripeFilterConfiguration.MaxPointSpacing,
                Toy.StripeFilterConfiguration.HoleSize,
                val)),
            EnabledCheck = () => Toy.Locked == false && Toy.DoneMeasuring,
            MinValue = 0,
            MaxValue = 90
        };

        // The restore button is enabled only when the toy has selection operations. Clicking it
        // returns a RestoreOriginalScanPassDataCommand for this toy alone.
        _restoreOriginalDataDisplay = new ButtonValue(null, () => PropertyStrings.RestoreOriginalData, DisplayPropertyTooltip.RestoreOriginalDataTooltip, DisplayProperties.HorizontalAlignment.Center)
        {
            EnabledCheck = () => Toy.HasSelectionOperations,
            OnUserClicked = () => new RestoreOriginalScanPassDataCommand(Facade, IEnumerableExtensions.YieldList(Toy)),
        };

        // The reset button is shown only while an adjustment transform exists. It returns a
        // RemoveScanPassFitsCommand, the same command type used by the menu action added in
        // GetMenuItems.
        _resetAdjustmentTransformDisplay = new ButtonValue(null, () => PropertyStrings.ResetAdjustmentTransform, DisplayPropertyTooltip.ResetAdjustmentTransformTooltip, DisplayProperties.HorizontalAlignment.Center)
        {
            VisibilityCheck = () => Toy.AdjustmentTransform is not null,
            OnUserClicked = () => new RemoveScanPassFitsCommand(Facade, IEnumerableExtensions.YieldList(Toy)),
        };
    }

    public override string IconResource => "ScanPassTreeIcon";

    /// <summary>
    /// Adds the remove-fits action to the set returned by the base class, then calls the base class
    /// again for the return value. The added type appears in the result only if the base class
    /// returns the same set instance on both calls.
    /// </summary>
    public override HashSet<Type> GetMenuItems()
    {
        base.GetMenuItems().Add(typeof(RemoveScanPassFitsUserAction));

        return base.GetMenuItems();
    }

	#region Properties
	//------------------------------------------------------------------------------------------------
	private BoolValue _isSimulatedDisplay;
    /// <summary>
    /// Rows without a group use order values from 25 to 55 and from 130 to 135, so the two buttons
    /// come after all grouped sections. Group and order together place each row.
    /// </summary>
    [Property(Group.None, order: 25, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue IsSimulatedDisplay => _isSimulatedDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _isProbedDisplay;
    [Property(Group.None, order: 30, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue IsProbedDisplay => _isProbedDisplay;

    //------------------------------------------------------------------------------------------------
    private LengthValue _planarOffsetDisplay;
    [Property(Group.None, order: 35, preferedTemplate: "TextEntryLabelLeft")]
    public LengthValue PlanarOffsetDisplay => _planarOffsetDisplay;

    //------------------------------------------------------------------------------------------------
    private LengthValue _radialOffsetDisplay;
    [Property(Group.None, order: 40, preferedTemplate: "TextEntryLabelLeft")]
    public LengthValue RadialOffsetDisplay => _radialOffsetDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _hasScanlinesDisplay;
    [Property(Group.None, order: 45, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue HasScanlinesDisplay => _hasScanlinesDisplay;

    //------------------------------------------------------------------------------------------------
    private TextValue _instNameDisplay;
    [Property(Group.None, order: 50, PreferedTemplate = "TextEntryLabelLeft")]
    public TextValue InstNameDisplay => _instNameDisplay;

    //------------------------------------------------------------------------------------------------
    private TextValue _timestampDisplay;
    [Property(Group.None, order: 55, PreferedTemplate = "TextEntryLabelLeft")]
    public TextValue TimestampDisplay => _timestampDisplay;

    

    //------------------------------------------------------------------------------------------------
    private ContainerDetail _rawMetadataContainer;
    /// <summary>
    /// The raw metadata section starts at order 60, ahead of the filtered metadata section at 75
    /// and the scanline filtering section at 95.
    /// </summary>
    [Container(Group.RawMetadata, order: 60, preferedTemplate: null, isCollapsible: false)]
    public ContainerDetail RawMetadataContainer => _rawMetadataContainer;

    //------------------------------------------------------------------------------------------------
    private IntValue _rawPointCountDisplay;
    [Property(Group.RawMetadata, order: 62, preferedTemplate: "TextEntryLabelLeft")]
    public IntValue RawPointCountDisplay => _rawPointCountDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _rawHasIntensitiesDisplay;
    /// <summary>
    /// Several metadata rows are marked Intersectable. The point count rows and the container rows
    /// are not.
    /// </summary>
    [Property(Group.RawMetadata, order: 65, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue RawHasIntensitiesDisplay => _rawHasIntensitiesDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _rawHasQualitiesDisplay;
    [Property(Group.RawMetadata, order: 70, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue RawHasQualitiesDisplay => _rawHasQualitiesDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _rawHasBoundariesDisplay;
    [Property(Group.RawMetadata, order: 75, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue RawHasBoundariesDisplay => _rawHasBoundariesDisplay;



    //------------------------------------------------------------------------------------------------
    private ContainerDetail _metadataContainer;
    /// <summary>
    /// This container's visibility comes from the IsVisible lambda set in CommonInit, so the whole
    /// filtered block hides along with its rows.
    /// </summary>
    [Container(Group.Metadata, order: 75, preferedTemplate: null, isCollapsible: false)]
    public ContainerDetail MetadataContainer => _metadataContainer;

    //------------------------------------------------------------------------------------------------
    private IntValue _pointCountDisplay;
    [Property(Group.Metadata, order: 77, preferedTemplate: "TextEntryLabelLeft")]
    public IntValue PointCountDisplay => _pointCountDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _filteredHasIntensitiesDisplay;
    [Property(Group.Metadata, order: 80, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue FilteredHasIntensitiesDisplay => _filteredHasIntensitiesDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _filteredHasQualitiesDisplay;
    [Property(Group.Metadata, order: 85, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue FilteredHasQualitiesDisplay => _filteredHasQualitiesDisplay;

    //------------------------------------------------------------------------------------------------
    private BoolValue _filteredHasBoundariesDisplay;
    [Property(Group.Metadata, order: 90, Intersectable = true, PreferedTemplate = "BoolEntryReadOnlyLabelLeft")]
    public BoolValue FilteredHasBoundariesDisplay => _filteredHasBoundariesDisplay;



    //------------------------------------------------------------------------------------------------
    [Container(Group.ScanlineFiltering, order: 95, preferedTemplate: null, isCollapsible: false)]
    public ContainerDetail ScanlineFilteringContainer { get; private set; }

    //------------------------------------------------------------------------------------------------
    [Property(Group.ScanlineFiltering, order: 100, PreferedTemplate = "BoolEntryLabelLeft")]
    public BoolValue StripeFilterEnabledDisplay { get; private set; }

    /// <summary>
    /// Placed between the on/off toggle and the individual settings, and rendered with its own
    /// preset template rather than a value entry.
    /// </summary>
    [Property(Group.ScanlineFiltering, order: 105, Intersectable = true, PreferedTemplate = "StripeFilterPresetBindableTemplate")]
    public LoadStripeFilterPresetBindable LoadStripeFilterPresetBindable { get; private set; }

    //------------------------------------------------------------------------------------------------
    [Property(Group.ScanlineFiltering, order: 110, PreferedTemplate = "TextEntryLabelLeft")]
    public LengthValue StripeMaxDeviationDisplay { get; private set; }

    //------------------------------------------------------------------------------------------------
    [Property(Group.ScanlineFiltering, order: 115, PreferedTemplate = "TextEntryLabelLeft")]
    public LengthValue StripeMaxPointSpacingDisplay { get; private set; }

    //------------------------------------------------------------------------------------------------
    [Property(Group.ScanlineFiltering, order: 120, PreferedTemplate = "TextEntryLabelLeft")]
    public LengthValue StripeMinHoleSizeDisplay { get; private set; }

    //------------------------------------------------------------------------------------------------
    [Property(Group.ScanlineFiltering, order: 125, PreferedTemplate = "TextEntryLabelLeft")]
    public AngleValue StripeAngleFilterDisplay { get; private set; }






    //------------------------------------------------------------------------------------------------
    private ButtonValue _restoreOriginalDataDisplay;
    /// <summary>
    /// Both buttons are created with a null first argument and centered alignment. Their behaviour
    /// comes entirely from the lambdas set in CommonInit.
    /// </summary>
    [Property(Group.None, order: 130, Intersectable = true, PreferedTemplate = "ButtonNoLabel")]
    public ButtonValue RestoreOriginalDataDisplay => _restoreOriginalDataDisplay;

    //------------------------------------------------------------------------------------------------
    private ButtonValue _resetAdjustmentTransformDisplay;
    [Property(Group.None, order: 135, Intersectable = true, PreferedTemplate = "ButtonNoLabel")]
    public ButtonValue ResetAdjustmentTransformDisplay => _resetAdjustmentTransformDisplay;

    //------------------------------------------------------------------------------------------------------
    public override AdornmentIcon AdornmentIcon
	{
		// An icon from the base class takes precedence; a simulated toy's icon is used only when
		// the base returns None.
		get
		{
			var icon = base.AdornmentIcon;

			// When the base supplies an icon, AdornmentToolTip is left unchanged.
			if (icon != AdornmentIcon.None)
				return icon;

			// Reading this property changes AdornmentToolTip as a side effect. A simulated toy
			// sets the simulated-measurement tooltip, and any other toy clears it to null.
			if (Toy.Simulated)
			{
				AdornmentToolTip = PropertyStrings.ThisMeasurementIsSimulated;
				return AdornmentIcon.Worklist;
			}
			else
			{
				AdornmentToolTip = null;
				return AdornmentIcon.None;
			}
		}
	}
	//------------------------------------------------------------------------------------------------
	#endregion
}
