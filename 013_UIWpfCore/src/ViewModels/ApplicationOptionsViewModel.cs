/*
 * Backs the application options dialog, where each display property built in the constructor reads
 * its value from a settings object through a DataSource or getter lambda and writes the user's
 * edit straight back to that object. The values live in the ApplicationSettings and
 * CultureSettings profiles and in the facade's project settings. A single ChangeTracker is told,
 * before any edit, which properties of those sources to watch; cancelling asks it to roll them
 * back, while OK saves the application settings and re-marks CAD-dependent computables when the
 * projection option changed. Child view models for units, colours, sampling, limits, tolerances
 * and GD&T are created alongside and receive cancel, dispose and facade updates from here.
 * Separate commands restore defaults, or delete the settings files and restart the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Composition;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using IronPython.Runtime.Operations;
using GARSALIA.Logging;
using Prism.Commands;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Navigation.ViewModels.Dialog;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Localization.Providers;
using UI.WpfCore.ViewModels.Tolerance;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using Application = System.Windows.Application;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Environment = System.Environment;

namespace UI.WpfCore.ViewModels;

[Export(typeof(IApplicationOptionsViewModel))]
public class ApplicationOptionsViewModel : ViewBoss, IApplicationOptionsViewModel, IDriveDialog
{
    #region Settings

    /// <summary>
    /// Reads the profile's Instance on every access instead of caching it, so each binding below
    /// goes through whatever instance the profile holds at that moment.
    /// </summary>
    public ApplicationSettings Settings => OverwriteSettingsProfile<ApplicationSettings>.Instance;
    public IProjectSettings ProjectSettings => Facade.Settings;
    public CultureSettings CultureSettings => OverwriteSettingsProfile<CultureSettings>.Instance;

    /// <summary>
    /// Shared by every RegisterFor* method; DoCancelThings rolls back what it recorded,
    /// SaveSettings asks it whether a property changed, and OnDispose disposes it.
    /// </summary>
    private readonly ChangeTracker _changeTracker;

    #endregion

    #region Child View Models

    /// <summary>
    /// These backing fields are filled on first read of their properties, using the Facade current
    /// at that moment.
    /// </summary>
    private SamplingRmsOptions _samplingRMSOptions;
    private MeasurementLimitSettingsViewModel _measurementLimitSettingsVm;
    private UnitsOptionsViewModel _currentUnitsOptionsVm;
    private DefaultColorsViewModel _defaultColorsVm;

    /// <summary>
    /// Built lazily from the building's display formatter; SetFacade later updates its Facade
    /// instead of rebuilding it.
    /// </summary>
    [Refreshable] public UnitsOptionsViewModel CurrentUnitsOptionsVm => _currentUnitsOptionsVm ??= new(Facade.Building.Converter.DisplayFormatter, true);

    /// <summary>
    /// Lazily created; a theme change, cancel and restore-defaults each forward to it.
    /// </summary>
    [Refreshable] public DefaultColorsViewModel DefaultColorsVm => _defaultColorsVm ??= new();

    #endregion

    #region Constructor

    /// <summary>
    /// Facade must be assigned before the registrations and the eager child view models below,
    /// because ProjectSettings, DefaultTolerancesViewModel and CurrentGDTOptionsVm all read it
    /// during construction.
    /// </summary>
    [ImportingConstructor]
    public ApplicationOptionsViewModel(IFacade facade) : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
    {
        Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;

        Facade = facade;

        // Created before any RegisterFor* call, since each of them adds its property names to this
        // tracker.
        _changeTracker = new ChangeTracker();

        #region Register For Changes

        // Registration happens before the user can edit anything, so every later change to a
        // listed property is recorded and can be undone by Cancel.
        RegisterForSettingsChanges();
        RegisterForCultureChanges();
        RegisterForToleranceChanges();
        RegisterForToleranceChanges();
        RegisterForProjectSettingsChanges();

        #endregion

        #region Application Options

        // The pages are every value of the Options enum; the current value is read from
        // SelectedOption, and a user pick is written back through its setter, which in turn
        // refreshes this selector. Returning null means no command object is produced for the
        // change.
        AppOptions = new(false,
            () => Enum.GetValues(typeof(Options)).Cast<Options>(),
            () => SelectedOption,
            () => PropertyStrings.Options)
        {
            OnUserChanged = () =>
            {
                SelectedOption = AppOptions.CurrentSelection;

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region Interface Theme

        // The theme is written directly to the application settings, and DefaultColorsVm is
        // refreshed after that write so it re-reads its values with the new theme in place.
        CurrentInterfaceThemeDisplay = new(false,
            () => Enum.GetValues(typeof(ColorTheme)).Cast<ColorTheme>(),
            () => OverwriteSettingsProfile<ApplicationSettings>.Instance.ColorTheme,
            () => Strings.Theme)
        {
            OnUserChanged = () =>
            {
                OverwriteSettingsProfile<ApplicationSettings>.Instance.ColorTheme = CurrentInterfaceThemeDisplay.CurrentSelection;

                DefaultColorsVm.ProcessorRefresh();

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region Language

        // Choices come from the cultures the resx provider reports; a pick stores only the
        // culture's Name string, while the current value is read back from
        // CultureSettings.Current. The selector is hidden when CanChooseLanguage is false, and
        // NamerFunc uses Python-style capitalize, so a native name such as "español" shows as
        // "Español", with an empty string if that call returns null.
        LanguageDisplay = new(false,
            () => ResxLocalizationProvider.AvailableCultures,
            () => OverwriteSettingsProfile<CultureSettings>.Instance.Current,
            () => Strings.Language)
        {
            OnUserChanged = () =>
            {
                CultureSettings.CurrentCulture = LanguageDisplay.CurrentSelection.Name;

                return null;
            },
            VisibilityCheck = () => ResxLocalizationProvider.CanChooseLanguage,
            NamerFunc = type => StringOps.capitalize(type.NativeName) ?? string.Empty
        };

        #endregion

        #region Decimal Separator

        // Unlike the list, digit-grouping and date-format selectors, this change immediately
        // redraws the graphics of every toy view model, so the new separator shows before the
        // dialog is confirmed.
        DecimalSeparatorDisplay = new(false,
            () => Enum.GetValues(typeof(DecimalSeparators)).Cast<DecimalSeparators>(),
            () => OverwriteSettingsProfile<CultureSettings>.Instance.DecimalSeparator,
            () => Strings.Decimal_Separator,
            DisplayPropertyTooltip.DecimalSeparatorHelp)
        {
            OnUserChanged = () =>
            {
                CultureSettings.DecimalSeparator = DecimalSeparatorDisplay.CurrentSelection;

                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels);

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region List Separator

        ListSeparatorDisplay = new(false,
            () => Enum.GetValues(typeof(ListSeparators)).Cast<ListSeparators>(),
            () => OverwriteSettingsProfile<CultureSettings>.Instance.ListSeparator,
            () => Strings.List_Separator)
        {
            OnUserChanged = () =>
            {
                CultureSettings.ListSeparator = ListSeparatorDisplay.CurrentSelection;

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region Digit Grouping Separator

        DigitGroupingSeparatorDisplay = new(false,
            () => Enum.GetValues(typeof(DigitGroupingSeparators)).Cast<DigitGroupingSeparators>(),
            () => OverwriteSettingsProfile<CultureSettings>.Instance.DigitGroupingSeparator,
            () => Strings.Digit_Grouping_Separator)
        {
            OnUserChanged = () =>
            {
                CultureSettings.DigitGroupingSeparator = DigitGroupingSeparatorDisplay.CurrentSelection;

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region Date Format

        DateFormat = new(false,
            () => Enum.GetValues(typeof(DateFormat)).Cast<DateFormat>(),
            () => OverwriteSettingsProfile<CultureSettings>.Instance.DefaultDateFormat,
            () => Strings.Date_Format)
        {
            OnUserChanged = () =>
            {
                CultureSettings.DefaultDateFormat = DateFormat.CurrentSelection;

                return null;
            },
            NamerFunc = type => type.GetLocalizationKey().Translate()
        };

        #endregion

        #region Backup

        // The IntValue clamps the interval to 1..10000; both its CommandWhenChanged and the
        // iterator's own write-back callback set the same setting, so typed and stepped edits end
        // up in the same place.
        AutomaticBackupIntervalDisplay = new IntIterator(
            () => Facade,
            new IntValue(() => Facade, () => Strings.AutoSave_Before, DisplayPropertyTooltip.AutomaticBackup)
            {
                DataSource = () => Settings.AutomaticBackupInterval,
                CommandWhenChanged = value =>
                {
                    Settings.AutomaticBackupInterval = value;

                    return null;
                },
                MinValue = 1,
                MaxValue = 10000
            },
            value => Settings.AutomaticBackupInterval = value);

        // Same pattern as the interval above, with the backup count clamped to 1..100.
        MaxAutomaticBackupsDisplay = new IntIterator(
            () => Facade,
            new IntValue(() => Facade, () => Strings.MaxFileBackupCountBefore, DisplayPropertyTooltip.AutomaticBackupCount)
            {
                DataSource = () => Settings.MaxAutomaticBackups,
                CommandWhenChanged = value =>
                {
                    Settings.MaxAutomaticBackups = value;

                    return null;
                },
                MinValue = 1,
                MaxValue = 100
            },
            value => Settings.MaxAutomaticBackups = value);

        // The button text is the current auto-save folder, right-aligned; clicking opens a folder
        // dialog seeded with that folder.
        AutomaticBackupPathDisplay = new(() => Strings.Folder, () => FacadeAutoSaver.AutomaticBackupFolderPath, horizontalAlignment: UI.BusinessLogic.DisplayProperties.HorizontalAlignment.Right)
        {
            OnUserClicked = () =>
            {
                // The using declaration disposes the dialog when the click handler returns.
                using var dlg = new FolderBrowserDialog
                {
                    Description = "Please choose a folder for automatic backups.",
                    SelectedPath = FacadeAutoSaver.AutomaticBackupFolderPath,
                    ShowNewFolderButton = true
                };

                // Only an OK result changes AutomaticBackupPath; cancelling the folder dialog
                // leaves the setting as it was.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Settings.AutomaticBackupPath = dlg.SelectedPath;
                }

                // Runs whether or not a folder was picked; AutomaticBackupPath is computed from
                // FacadeAutoSaver rather than a display property, so its change notification is
                // raised separately.
                ProcessorRefresh();
                RaisePropertyChanged(nameof(AutomaticBackupPath));

                return null;
            }
        };

        #endregion

        #region Filter Selection Based On View Direction

        // Toggling the filter refreshes the threshold display because that display's EnabledCheck
        // reads this same flag; without the refresh the angle control would keep its previous
        // enabled state.
        FilterSelectionBasedOnViewDirectionDisplay = new(() => Strings.FilterSelectionBasedOnViewAngle)
        {
            DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterSelectionBasedOnViewDirection,
            OnUserChanged = () =>
            {
                OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterSelectionBasedOnViewDirection = FilterSelectionBasedOnViewDirectionDisplay.BuildingValue;

                Facade.RequestRefresh(SelectionAngleFilterThresholdDisplay);

                return null;
            }
        };

        // Kept in a local so the command and iterator callbacks below can refer to it; bounded to
        // 0..180 and enabled only while the view-direction filter is on.
        var angleValue = new AngleValue(() => Facade, () => Strings.CloudSelectionFilterAngleTolerance)
        {
            DataSource = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.SelectionAngleFilterThreshold,
            MinValue = 0,
            MaxValue = 180,
            EnabledCheck = () => OverwriteSettingsProfile<ApplicationSettings>.Instance.FilterSelectionBasedOnViewDirection
        };

        // Assigned after construction because the lambda refers to angleValue itself. Unlike the
        // other editors here, it returns a GenericCommand with CanUndo false whose OnDo writes the
        // threshold and refreshes this value.
        angleValue.CommandWhenChanged = value => new GenericCommand(Facade)
        {
            CanUndo = false,
            OnDo = () =>
            {
                OverwriteSettingsProfile<ApplicationSettings>.Instance.SelectionAngleFilterThreshold = value;

                Facade.RequestRefresh(angleValue);
            }
        };

        // The iterator's callback repeats the same write and refresh directly; a fixed step of 1
        // moves the threshold by one unit per step, e.g. 45 to 46.
        SelectionAngleFilterThresholdDisplay = new AngleIterator(() => Facade, angleValue, value =>
            {
                OverwriteSettingsProfile<ApplicationSettings>.Instance.SelectionAngleFilterThreshold = value;

                Facade.RequestRefresh(angleValue);
            })
        {
            StepSizeFunction = _ => 1
        };

        #endregion

        #region Graphics

        #region Display Sizes

        // Each display size goes through a Create* helper with a lambda that looks the setting up
        // by name with GetPropOrField; nameof keeps the name tied to the property, and the
        // null-forgiving operator assumes the lookup finds it. Here the label size is held to
        // 0.001..100 and stepped by 0.01.
        DimensionLabelTextSize = CreateLengthIterator(() => Facade, () => UI.Localization.Strings.Dimension_Labels,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.DimensionLabelTextSize))!, minVal: 0.001, maxVal: 100, stepSize: 0.01);

        PlaneDisplaySize = CreateScaleIterator(() => Facade, () => Strings.Planes_Scale_, () => Settings.GetPropOrField(nameof(Settings.PlaneDisplaySize))!, minVal: 0.01, maxVal: 100, stepSize: 0.1);

        FrameDisplaySize = CreateLengthIterator(() => Facade, () => Strings.Frame_Size,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.FrameDisplaySize))!, minVal: 0.05, maxVal: 100, stepSize: 0.5);

        PointLabelTextSize = CreateUnitlessIterator(() => Facade, () => Strings.Point_Labels,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.PointLabelTextSize))!, minVal: 2, maxVal: 50, stepSize: 0.5);

        CalloutTextSize = CreateUnitlessIterator(() => Facade, () => Strings.Callouts,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.CalloutTextSize))!, minVal: 2, maxVal: 50, stepSize: 0.5);

        // minVal is omitted, so the helper's default of 0 applies, and double.MaxValue leaves the
        // multiplier effectively unbounded above; steps are 0.05.
        CloudPointSizeMultiplier = CreateScaleIterator(() => Facade, () => Strings.Cloud_Point_Size_Multiplier, () => Settings.GetPropOrField(nameof(Settings.CloudPointSizeMultiplier))!, maxVal: double.MaxValue, stepSize: 0.05);

        // The two HUD font sizes are the only display sizes given a tooltip; both range over
        // 1..250 in steps of 0.5.
        LargeHudFontSize = CreateUnitlessIterator(() => Facade, () => XamlStrings.LargeHudFont,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.LargeHudFontSize))!, minVal: 1, maxVal: 250, stepSize: 0.5,
            tooltip: DisplayPropertyTooltip.LargeHudFont);

        SmallHudFontSize = CreateUnitlessIterator(() => Facade, () => XamlStrings.SmallHudFont,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.SmallHudFontSize))!, minVal: 1, maxVal: 250, stepSize: 0.5,
            tooltip: DisplayPropertyTooltip.SmallHudFont);

        #endregion

        #endregion

        #region Geom Extraction

        // minVal is 0 but validChange rejects anything not greater than 0: 0 returns the
        // Must_be_greater_than_0_ message, 0.0025 returns null and is accepted. Writing !(val > 0)
        // rather than val <= 0 also rejects NaN, because NaN > 0 is false.
        GeomExtractTolerance = CreateLengthIterator(() => Facade, () => UI.Localization.PropertyStrings.Max_Tolerance, propertyValue: () => Settings.GetPropOrField(nameof(Settings.GeomExtractMaxTol))!,
            minVal: 0, maxVal: double.MaxValue, stepSize: 0.0025, validChange: val => !(val > 0) ? Strings.Must_be_greater_than_0_ : null);

        // Writes to the project settings rather than the application settings; SaveSettings checks
        // this property to re-mark computables that take CAD input.
        MatchFaceDirectionForProjection = new(() => XamlStrings.MatchFaceDirectionForProjection)
        {
            DataSource = () => ProjectSettings.MatchFaceDirectionForProjection,
            OnUserChanged = () =>
            {
                ProjectSettings.MatchFaceDirectionForProjection = MatchFaceDirectionForProjection.BuildingValue;

                return null;
            }
        };

        #endregion

        #region Sewing

        // SewingTolerance is refreshed after the write because its EnabledCheck reads
        // EnableSewing, so the tolerance field enables or disables as soon as the box is toggled.
        EnableSewing = new(() => Strings.Sewing)
        {
            DataSource = () => Settings.EnableSewing,
            OnUserChanged = () =>
            {
                Settings.EnableSewing = EnableSewing.BuildingValue;
                SewingTolerance.ProcessorRefresh();

                return null;
            }
        };

        // No MinValue or MaxValue is set on this length value, unlike the iterators above.
        SewingTolerance = new(() => Facade, () => Strings.Sewing_Tolerance)
        {
            DataSource = () => Settings.SewingTolerance,
            OnUserChanged = () =>
            {
                Settings.SewingTolerance = SewingTolerance.BuildingValue;

                return null;
            },
            EnabledCheck = () => Settings.EnableSewing
        };

        #endregion

        #region Text Export

        // Ranges from 0 upward in steps of 0.125, e.g. one step up from 0.25 gives 0.375.
        QuantizeToNearest = CreateUnitlessIterator(() => Facade, () => UI.Localization.Strings.When_creating_nominal_features_from_measured__round_values_to_the_nearest,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.QuantizeToNearest))!, minVal: 0, maxVal: Double.MaxValue, stepSize: 0.125);

        #endregion

        #region Automation

        // Length setting from 0 upward, stepped by 0.25.
        AutoFeatureJumpTolerance = CreateLengthIterator(() => Facade, () => Strings.AutomaticFeatureJumpTolerance,
            propertyValue: () => Settings.GetPropOrField(nameof(Settings.AutoFeatureJumpTolerance))!, minVal: 0, maxVal: double.MaxValue, stepSize: 0.25);

        #endregion

        #region Remeasure Geometry Tools

        // After writing the setting, the property refreshes itself so its displayed state is
        // re-read from Settings.
        DeleteFilterGeomsOnRemeasure = new(() => Strings.DeleteFilterGeometriesOnRemeasure)
        {
            DataSource = () => Settings.DeleteFilterGeometriesOnRemeasure,
            OnUserChanged = () =>
            {
                Settings.DeleteFilterGeometriesOnRemeasure = DeleteFilterGeomsOnRemeasure.BuildingValue;
                DeleteFilterGeomsOnRemeasure.ProcessorRefresh();

                return null;
            }
        };

        #endregion

        #region Default Tolerances

        // Receives the same DefaultTolerances object that RegisterForToleranceChanges registered
        // with the tracker, so edits made through it can be rolled back by Cancel.
        DefaultTolerancesViewModel = new(Facade, Settings.DefaultTolerances);

        #endregion

        #region GD&T Options

        // Built from the project's GDT profile; DoCancelThings forwards cancel to it.
        CurrentGDTOptionsVm = new(Facade.Settings.GDTProfile, true);

        #endregion

        #region Max Rows In Tables

        // Shown with an empty label; the row limit is clamped to 10..1000.
        MaxRowsPerTable = new(() => Facade, () => string.Empty)
        {
            DataSource = () => Settings.MaxRowsPerTable,
            OnUserChanged = () =>
            {
                Settings.MaxRowsPerTable = MaxRowsPerTable.BuildingValue;

                return null;
            },
            MinValue = 10,
            MaxValue = 1000
        };

        #endregion
    }

    #endregion Constructor

    #region Licensing

    /// <summary>
    /// The flag argument is ignored; raising IsLicensed makes bindings re-read Inspire.IsLicensed.
    /// </summary>
    private void InspireOnOnLicenseStateChanged(bool islicensed) => RaisePropertyChanged(nameof(IsLicensed));

    public bool IsLicensed => Inspire.IsLicensed;

    #endregion

    #region ChangeTracker

    /// <summary>
    /// Only properties named in this list are registered with the tracker for Settings, so a
    /// Settings property edited through this dialog but missing from the list is not rolled back by
    /// Cancel.
    /// </summary>
    private void RegisterForSettingsChanges() => _changeTracker.RegisterForChanges(Settings,
    [
        nameof(Settings.ColorTheme),
        nameof(Settings.AutomaticBackupsEnabled),
        nameof(Settings.AutomaticBackupInterval),
        nameof(Settings.MaxAutomaticBackups),
        nameof(Settings.AutomaticBackupPath),
        nameof(Settings.EnableToastWarning),
        nameof(Settings.EnableToastStatus),
        nameof(Settings.EnableToastNotification),
        nameof(Settings.ShowScriptDeprecationWarning),
        nameof(Settings.AutomaticFeatureGroupingEnabled),
        nameof(Settings.FilterSelectionBasedOnViewDirection),
        nameof(Settings.SelectionAngleFilterThreshold),
        nameof(Settings.GraphicsEffects),
        nameof(Settings.DimensionLabelTextSize),
        nameof(Settings.PlaneDisplaySize),
        nameof(Settings.FrameDisplaySize),
        nameof(Settings.PointLabelTextSize),
        nameof(Settings.CalloutTextSize),
        nameof(Settings.CloudPointSizeMultiplier),
        nameof(Settings.CalloutAutoArrangeMode),
        nameof(Settings.TranslucentCallouts),
        nameof(Settings.LargeHudFontSize),
        nameof(Settings.SmallHudFontSize),
        nameof(Settings.GeomExtractMaxTol),
        nameof(Settings.EnablePointAndFrameExtract),
        nameof(Settings.EnableSewing),
        nameof(Settings.SewingTolerance),
        nameof(Settings.EnableImportConstructionAndReferences),
        nameof(Settings.ShowPmi),
        nameof(Settings.PreserveCadHierarchy),
        nameof(Settings.RemoveInvalidCADGeometry),
        nameof(Settings.RoundingMode),
        nameof(Settings.QuantizeToNearest),
        nameof(Settings.PlayInstrumentSounds),
        nameof(Settings.AutoExtractNominalGeometryForMeasuredFeatures),
        nameof(Settings.AutoFeatureJumpTolerance),
        nameof(Settings.MeasurementRmsWarningTolerance),
        nameof(Settings.MeasurementRmsRejectionTolerance),
        nameof(Settings.DeleteFilterGeometriesOnRemeasure),
        nameof(Settings.ShowRMS),
        nameof(Settings.CurrentSamplingRmsMode),
        nameof(Settings.LineCountLimitEnabled),
        nameof(Settings.LineCountLimit),
        nameof(Settings.PlaneCountLimitEnabled),
        nameof(Settings.PlaneCountLimit),
        nameof(Settings.CircleCountLimitEnabled),
        nameof(Settings.CircleCountLimit),
        nameof(Settings.SlotCountLimitEnabled),
        nameof(Settings.SlotCountLimit),
        nameof(Settings.EllipseCountLimitEnabled),
        nameof(Settings.EllipseCountLimit),
        nameof(Settings.CylinderCountLimitEnabled),
        nameof(Settings.CylinderCountLimit),
        nameof(Settings.SphereCountLimitEnabled),
        nameof(Settings.SphereCountLimit),
        nameof(Settings.ConeCountLimitEnabled),
        nameof(Settings.ConeCountLimit),
        nameof(Settings.TorusCountLimitEnabled),
        nameof(Settings.TorusCountLimit),
        nameof(Settings.ParaboloidCountLimitEnabled),
        nameof(Settings.ParaboloidCountLimit),
        nameof(Settings.RejectMeasurementIfOutsideRmsTolerance),
        nameof(Settings.RejectMeasurementWhenFeatureIsInvalid),
        nameof(Settings.PreserveRawDataOnSave),
        nameof(Settings.FilterMeltaRio),
        nameof(Settings.StripeMaxDeviation),
        nameof(Settings.StripeMaxPointSpacing),
        nameof(Settings.StripeHoleSize),
        nameof(Settings.NewCloudVoxelSize),
        nameof(Settings.MaxRowsPerTable)
    ]);

    /// <summary>
    /// Covers the language and the three separators plus the date format that the culture selectors
    /// in the constructor write.
    /// </summary>
    private void RegisterForCultureChanges() => _changeTracker.RegisterForChanges(CultureSettings,
    [
        nameof(CultureSettings.CurrentCulture),
        nameof(CultureSettings.DecimalSeparator),
        nameof(CultureSettings.ListSeparator),
        nameof(CultureSettings.DigitGroupingSeparator),
        nameof(CultureSettings.DefaultDateFormat)
    ]);

    /// <summary>
    /// Registration of the default tolerances is handed to DefaultTolerancesChangeTracker, which
    /// adds them to this view model's tracker.
    /// </summary>
    private void RegisterForToleranceChanges() => DefaultTolerancesChangeTracker.RegisterForChanges(_changeTracker, Settings.DefaultTolerances);

    /// <summary>
    /// The cast throws InvalidCastException if the facade's settings object does not implement
    /// INotifyPropertyChanged; SaveSettings uses the same cast when it asks the tracker about this
    /// property.
    /// </summary>
    private void RegisterForProjectSettingsChanges() => _changeTracker.RegisterForChanges((INotifyPropertyChanged)ProjectSettings,
        [
            nameof(ProjectSettings.MatchFaceDirectionForProjection)
        ]);

    #endregion

    #region Overrides

    /// <summary>
    /// Removing the handler stops the license event from calling back into a disposed view model.
    /// Reading CurrentUnitsOptionsVm and DefaultColorsVm goes through their lazy getters, so each
    /// is created here if it never was, and then disposed.
    /// </summary>
    protected override void OnDispose()
    {
        Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
        _changeTracker.Dispose();
        CurrentUnitsOptionsVm?.Dispose();
        DefaultColorsVm?.Dispose();

        base.OnDispose();
    }

    /// <summary>
    /// AutomaticBackupPath is built from localized strings, so it has to be re-raised when the
    /// culture changes; the base handles the rest.
    /// </summary>
    public override void OnCultureChanged()
    {
        base.OnCultureChanged();

        RaisePropertyChanged(nameof(AutomaticBackupPath));
    }

    /// <summary>
    /// Pushes the new facade into the two child view models that hold their own Facade, then
    /// refreshes. SamplingRmsOptions and MeasurementLimitSettingsVm keep the facade they were
    /// created with, if they already exist.
    /// </summary>
    public void SetFacade(IFacade facade)
    {
        Facade = facade;

        DefaultColorsVm.Facade = facade;
        CurrentUnitsOptionsVm.Facade = facade;

        ProcessorRefresh();
    }

    #endregion

    #region Display Properties

    #region Interface Theme

    [Refreshable] public SelectableValue<ColorTheme> CurrentInterfaceThemeDisplay { get; }

    #endregion

    #region Language

    [Refreshable] public SelectableValue<CultureInfo> LanguageDisplay { get; }

    #endregion

    #region Decimal Separator

    [Refreshable] public SelectableValue<DecimalSeparators> DecimalSeparatorDisplay { get; }

    #endregion

    #region List Separator

    [Refreshable] public SelectableValue<ListSeparators> ListSeparatorDisplay { get; }

    #endregion

    #region Digit Grouping Separator

    [Refreshable] public SelectableValue<DigitGroupingSeparators> DigitGroupingSeparatorDisplay { get; }

    #endregion

    #region Date Format

    [Refreshable] public SelectableValue<DateFormat> DateFormat { get; }

    #endregion

    #region Backup

    [Refreshable] public IntIterator AutomaticBackupIntervalDisplay { get; }

    [Refreshable] public IntIterator MaxAutomaticBackupsDisplay { get; }
    [Refreshable] public ButtonValue AutomaticBackupPathDisplay { get; }

    /// <summary>
    /// When the auto-saver returns a backup path for the facade, only its directory part is
    /// formatted into AutoBackupFileInfo, e.g. a path ending in Backups\model.bak shows Backups; a
    /// null path shows the notice that the project must be saved first.
    /// </summary>
    public string AutomaticBackupPath
    {
        get
        {
            var path = FacadeAutoSaver.AutosaveBackupPath(Facade);

            return path != null
                ? string.Format(Strings.AutoBackupFileInfo, Path.GetDirectoryName(path))
                : Strings.ProjectMustBeSavedNotice;
        }
    }

    #endregion

    #region Automatic Grouping

    /// <summary>
    /// A plain pass-through with no display-property wrapper, so ProcessorRefresh raises its change
    /// notification by hand.
    /// </summary>
    public bool AutomaticGroupingEnabled
    {
        get => Settings.AutomaticFeatureGroupingEnabled;
        set => Settings.AutomaticFeatureGroupingEnabled = value;
    }

    /// <summary>
    /// Extends the base refresh with a notification for AutomaticGroupingEnabled, which the
    /// refreshable display properties do not cover.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(AutomaticGroupingEnabled));
    }

    #endregion

    #region Filter Selection Based On View Direction

    [Refreshable] public BoolValue FilterSelectionBasedOnViewDirectionDisplay { get; }
    [Refreshable] public AngleIterator SelectionAngleFilterThresholdDisplay { get; }

    #endregion

    #region Graphics

    #region Display Sizes

    [Refreshable] public LengthIterator DimensionLabelTextSize { get; }
    [Refreshable] public ScaleIterator PlaneDisplaySize { get; }
    [Refreshable] public LengthIterator FrameDisplaySize { get; }
    [Refreshable] public UnitlessIterator PointLabelTextSize { get; }
    [Refreshable] public UnitlessIterator CalloutTextSize { get; }
    [Refreshable] public ScaleIterator CloudPointSizeMultiplier { get; }
    [Refreshable] public UnitlessIterator LargeHudFontSize { get; }
    [Refreshable] public UnitlessIterator SmallHudFontSize { get; }

    #endregion

    /// <summary>
    /// Read through the facade's main graphics pane on every access; nothing here raises a change
    /// notification for it.
    /// </summary>
    public string GPU => Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.GPUName;

    #endregion

    #region Geom Extraction

    [Refreshable] public LengthIterator GeomExtractTolerance { get; }

    [Refreshable] public BoolValue MatchFaceDirectionForProjection { get; }

    #endregion

    #region Sewing

    [Refreshable] public BoolValue EnableSewing { get; }

    [Refreshable] public LengthValue SewingTolerance { get; }

    #endregion

    #region Text Export

    [Refreshable] public UnitlessIterator QuantizeToNearest { get; }

    #endregion

    #region Automation

    [Refreshable] public LengthIterator AutoFeatureJumpTolerance { get; }

    #endregion

    #region Advanced Measurement Settings

    /// <summary>
    /// Both of these are created on first read with the Facade current at that time.
    /// </summary>
    [Refreshable] public SamplingRmsOptions SamplingRmsOptions => _samplingRMSOptions ??= new(Facade);

    [Refreshable] public MeasurementLimitSettingsViewModel MeasurementLimitSettingsVm => _measurementLimitSettingsVm ??= new(Facade);

    #endregion

    #region Remeasure Geometry Tools

    [Refreshable] public BoolValue DeleteFilterGeomsOnRemeasure { get; }

    #endregion

    [Refreshable] public DefaultTolerancesViewModel DefaultTolerancesViewModel { get; }

    #region GD&T Options

    [Refreshable] public GDTOptionsViewModel CurrentGDTOptionsVm { get; }

    #endregion

    #region Max Rows In Tables

    [Refreshable] public IntValue MaxRowsPerTable { get; }

    #endregion

    #endregion

    #region Layout Properties

    /// <summary>
    /// The setter has no equality check, so every assignment refreshes and notifies. Selecting the
    /// graphics page refreshes the angle threshold so its enabled state matches the filter flag,
    /// and AppOptions is refreshed after the notification so the selector shows the new page.
    /// </summary>
    public Options SelectedOption
    {
        get => _selectedOption;
        set
        {
            _selectedOption = value;

            if (value == Options.GraphicsOptions)
            {
                Facade.RequestRefresh(SelectionAngleFilterThresholdDisplay);
            }

            RaisePropertyChanged();

            AppOptions.ProcessorRefresh();
        }
    }

    /// <summary>
    /// Starts at the enum's default value 0 until AppOptions or the view assigns SelectedOption.
    /// </summary>
    private Options _selectedOption;

    [Refreshable] public SelectableValue<Options> AppOptions { get; }

    #endregion

    #region Display Property Helpers

    /// <summary>
    /// propertyValue is invoked on every read and write, so the name lookup is repeated each time.
    /// The (double) cast unboxes, which only succeeds when the property's value is a boxed double.
    /// propertyValue defaults to null!, so callers must supply it, as every call in this class
    /// does. Without arguments the range is 0..5 with steps of 0.005.
    /// </summary>
    private static LengthIterator CreateLengthIterator(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip = default, Func<IPropFieldEx> propertyValue = null!,
    double minVal = 0, double maxVal = 5, double stepSize = 0.005, Func<double, string> validChange = null!) => new(facade, new LengthValue(facade, label, tooltip)
    {
        DataSource = () => (double)propertyValue().GetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance),
        CommandWhenChanged = value =>
        {
            propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true);

            return null;
        },
        MinValue = minVal,
        MaxValue = maxVal,
        ValidChange = validChange
    }, value => propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true))
    { StepSizeFunction = _ => stepSize };

    /// <summary>
    /// Same read/write pattern as CreateLengthIterator, but with no tooltip and no validation hook.
    /// </summary>
    private static ScaleIterator CreateScaleIterator(Func<IFacade> facade, Func<string> label, Func<IPropFieldEx> propertyValue,
        double minVal = 0, double maxVal = 5, double stepSize = 0.005) => new(facade, new ScaleValue(facade, label, DisplayPropertyTooltip.None)
    {
        DataSource = () => (double)propertyValue().GetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance),
        CommandWhenChanged = value =>
        {
            propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true);

            return null;
        },
        MinValue = minVal,
        MaxValue = maxVal
    },
        value => propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true))
    { StepSizeFunction = _ => stepSize };

    /// <summary>
    /// Same pattern again, with an optional tooltip; lengthPrecision -1 is passed through to
    /// UnitlessValue.
    /// </summary>
    private static UnitlessIterator CreateUnitlessIterator(Func<IFacade> facade, Func<string> label, Func<IPropFieldEx> propertyValue,
        double minVal = 0, double maxVal = 5, double stepSize = 0.005, DisplayPropertyTooltip tooltip = default) => new(facade, new UnitlessValue(facade, label, tooltip, lengthPrecision: -1)
    {
        DataSource = () => (double)propertyValue().GetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance),
        CommandWhenChanged = value =>
        {
            propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true);

            return null;
        },
        MinValue = minVal,
        MaxValue = maxVal
    },
        value => propertyValue().SetValue(OverwriteSettingsProfile<ApplicationSettings>.Instance, value, true))
    { StepSizeFunction = _ => stepSize };

    /// <summary>
    /// The tracker is reset first so that the child cancels and the final redraw of every toy's
    /// graphics see the reverted values, e.g. a display size edited in the dialog is drawn at its
    /// old size again.
    /// </summary>
    private void DoCancelThings()
    {
        _changeTracker.ResetChanges();

        CurrentUnitsOptionsVm.OnCancel();

        CurrentGDTOptionsVm.OnCancel();

        DefaultColorsVm.OnCancel();

        var allToys = Facade.ViewModelManager.AllToyViewModelsOfType<IToyViewModel>();
        Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(allToys);
    }

    #endregion

    #region Commands

    /// <summary>
    /// A new command is built on each read; it rolls back, then force-closes the dialog.
    /// OnUserCanceled below runs the same rollback when the dialog is dismissed another way.
    /// </summary>
    public ICommand OnCancel => new DelegateCommand(() =>
    {
        DoCancelThings();

        ForceClose();
    });

    public override void OnUserCanceled()
    {
        DoCancelThings();

        base.OnUserCanceled();
    }

    /// <summary>
    /// Loads defaults into the application, GDT, culture and project settings and the default
    /// colours, then refreshes the dialog and redraws every toy. Nothing is saved here; that
    /// happens only through OK.
    /// </summary>
    public ICommand OnRestoreDefaults => new DelegateCommand(() =>
    {
        Settings.LoadDefaults();
        OverwriteSettingsProfile<GDTSettings>.Instance.RestoreDefaults();
        OverwriteSettingsProfile<CultureSettings>.Instance.LoadDefaults();
        Facade.Settings.RestoreDefaults();
        DefaultColorsVm.RestoreDefaults();
        ProcessorRefresh();

        var allToys = Facade.ViewModelManager.AllToyViewModelsOfType<IToyViewModel>();
        Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(allToys);
    });

    /// <summary>
    /// Three gates come before anything is deleted: the user must press Yes in the confirmation,
    /// which is also the default button, the unsaved-changes dialog must return true, and only then
    /// are the files removed.
    /// </summary>
    public ICommand OnDeleteAllSettings => new DelegateCommand(async () =>
    {
        var restartPromptResponse = Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new()
        {
            Title = Strings.Delete_All_Settings,
            Header = Strings.Confirm_Delete_All_Settings,
            Message = Strings.App_Will_Restart,
            IconResource = "ExclamationIcon",
            MiddleButton = DialogButton.Yes,
            RightButton = DialogButton.No,
            DefaultButton = DialogButton.Yes,
            MiddleButtonShortcut = 'y',
            RightButtonShortcut = 'n'
        });

        if (restartPromptResponse != DialogButton.Yes)
        {
            return;
        }

        if (!await UnsavedChangesHelper.ShowDialog(Facade))
        {
            return;
        }

        // Files are deleted before the application is closed; a new process is then started from
        // the current executable's path, and no restart happens when ProcessPath is null.
        await DeleteSettingsFiles();

        new CloseApplicationCommand().CloseTheApp();

        var appPath = Environment.ProcessPath;

        if (appPath != null)
        {
            Process.Start(appPath);
        }
    });

    /// <summary>
    /// Looks in a fixed folder under the user's roaming application-data folder and returns quietly
    /// if it does not exist.
    /// </summary>
    private static async Task DeleteSettingsFiles()
    {
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZenmeRen", "Inspire", "Settings");

        if (!Directory.Exists(path))
        {
            return;
        }

        // GetFiles searches only the top directory and matches names containing "Settings", e.g.
        // "ApplicationSettings.xml" matches and "colors.json" does not. File.Delete throws on a
        // file that cannot be deleted, which stops deletion of the remaining files.
        var files = Directory.GetFiles(path, "*Settings*").ToList();

        files.ForEach(File.Delete);
    }

    /// <summary>
    /// Saves and closes without touching the tracker, so the recorded changes are kept.
    /// </summary>
    public ICommand OnOk => new DelegateCommand(() =>
    {
        SaveSettings();

        ForceClose();
    });

    /// <summary>
    /// Only ApplicationSettings is saved by this method. If MatchFaceDirectionForProjection changed
    /// while the dialog was open, every computable under the building root with at least one CADToy
    /// input is collected, marked dirty in a single call and followed by one sweep request; when
    /// none qualify, nothing is marked. The cast to Thing assumes each such computable is a Thing
    /// and throws otherwise.
    /// </summary>
    private void SaveSettings()
    {
        OverwriteSettingsProfile<ApplicationSettings>.Save();

        if (_changeTracker.DidPropertyChange((INotifyPropertyChanged)ProjectSettings, nameof(ProjectSettings.MatchFaceDirectionForProjection)))
        {
            var computables = Facade.Building.Root.GetDescendentToysOfType<IComputable>().ToList();
            var tainted = new List<Thing>();
            foreach (var computable in computables)
            {
                if (computable.GetInputs().Any(input => input is CADToy))
                    tainted.Add((Thing)computable);
            }
            if (tainted.Any())
            {
                Facade.Building.ComputeEngine.MarkDirty(tainted);
                Facade.RequestSweep();
            }
        }
    }

    #endregion

    /// <summary>
    /// Localized on each read, so the title follows the current culture.
    /// </summary>
    public override string Title => Strings.Application_Settings;
}
